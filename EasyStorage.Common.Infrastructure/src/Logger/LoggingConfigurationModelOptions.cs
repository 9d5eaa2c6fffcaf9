/*
 * Maps names to log levels that are kept as raw strings, not parsed.
 */
namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggingConfigurationModelOptions
{
    public Dictionary<string, string> LogLevel { get; set; }
}
