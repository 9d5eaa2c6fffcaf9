/*
 * Defines the option types for each sink. Each has an Enabled switch that defaults to false and a
 * nullable LogLevel, so an unset level can be told apart from one that was set on purpose. The
 * file, Seq and OpenTelemetry options add the target each one writes to.
 */
using Microsoft.Extensions.Logging;

namespace EasyStorage.Common.Infrastructure.Logger;

public class ConsoleLoggerOptions
{
    public LogLevel? LogLevel { get; set; }

    public bool Enabled { get; set; }
}

public class FileLoggerOptions
{
    public LogLevel? LogLevel { get; set; }

    public bool Enabled { get; set; }

    public string FileName { get; set; }
}

public class DebugLoggerOptions
{
    public LogLevel? LogLevel { get; set; }

    public bool Enabled { get; set; }
}

public class LoggingSeqConfigurationModelOptions
{
    public LogLevel? LogLevel { get; set; }

    public string ServerUrl { get; set; }

    public string ApiKey { get; set; }

    public bool Enabled { get; set; }

    public string BufferFileName { get; set; }
}

public class OpenTelemetryLoggerOptions
{
    public LogLevel? LogLevel { get; set; }

    public bool Enabled { get; set; }

    public string Endpoint { get; set; }

    public string ServiceName { get; set; }
}
