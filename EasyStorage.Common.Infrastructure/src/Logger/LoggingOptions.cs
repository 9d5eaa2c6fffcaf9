/*
 * Holds the extra named properties and the settings for each context, both starting empty rather
 * than null.
 */
namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggingOptions
{
    public Dictionary<string, string> AdditionalLogProperties { get; set; } = [];

    public List<LogContextConfiguration> LoggingContextConfiguration { get; set; } = [];
}
