/*
 * Holds the logging settings for one named context: a minimum level that defaults to Error, plus
 * option objects for each sink that start out non-null and empty.
 */
using Microsoft.Extensions.Logging;

namespace EasyStorage.Common.Infrastructure.Logger;

public class LogContextConfiguration
{
    public const LogLevel DefaultLogLevel = LogLevel.Error;
    public string Context { get; set; }
    public LogLevel LogLevel { get; set; } = DefaultLogLevel;

    public ConsoleLoggerOptions Console { get; set; } = new();

    public DebugLoggerOptions Debug { get; set; } = new();

    public FileLoggerOptions File { get; set; } = new();

    public LoggingSeqConfigurationModelOptions Seq { get; set; } = new();

    public OpenTelemetryLoggerOptions OpenTelemetry { get; set; } = new();
}
