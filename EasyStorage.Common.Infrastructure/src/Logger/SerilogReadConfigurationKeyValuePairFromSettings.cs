/*
 * Converts a map of logger category names to Microsoft level names into Serilog-style
 * configuration key/value pairs. Level names that Serilog spells differently are renamed along the
 * way.
 */
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.Logger
{
    public class SerilogReadConfigurationKeyValuePairFromSettings
    {
        private readonly LoggingConfigurationModelOptions _configurationModelOptions;
        private const string DefaultLogLevelKey = "Default";

        public SerilogReadConfigurationKeyValuePairFromSettings(LoggingConfigurationModelOptions configurationModelOptions)
        {
            _configurationModelOptions = configurationModelOptions;
        }

        /// <summary>
        /// The "Default" entry becomes the global "minimum-level", and every other key K becomes
        /// "minimum-level:override:K". For example, Default=Trace gives minimum-level=Verbose, and
        /// System=Warning gives minimum-level:override:System=Warning. Output order follows the
        /// source collection.
        /// </summary>
        public List<KeyValuePair<string, string>> GetConfiguration()
        {
            return _configurationModelOptions.LogLevel
                .Select(l => l.Key == DefaultLogLevelKey ?
                    new KeyValuePair<string, string>("minimum-level", ConvertMicrosoftLoggingLevelToSerilogLevel(l.Value)) :
                    new KeyValuePair<string, string>($"minimum-level:override:{l.Key}", ConvertMicrosoftLoggingLevelToSerilogLevel(l.Value)))
                .ToList();
        }

        /// <summary>
        /// Matching is case-sensitive. Both Critical and None become Fatal, and any other text,
        /// including unknown names or null, is returned unchanged.
        /// </summary>
        private static string ConvertMicrosoftLoggingLevelToSerilogLevel(string level)
        {
            switch (level)
            {
                case "Trace":
                    return "Verbose";
                case "Critical":
                    return "Fatal";
                case "None":
                    return "Fatal";
                default:
                    return level;
            }
        }
    }
}
