/*
 * Pairs a Serilog LoggingLevelSwitch with an optional Microsoft LogLevel; both are set once in the
 * constructor and are read-only afterwards.
 */
using Microsoft.Extensions.Logging;
using Serilog.Core;

namespace EasyStorage.Common.Infrastructure.Logger
{
    public class LogLevelSwitchModel
    {
        public LoggingLevelSwitch LogLevelSwitch { get; }
        public LogLevel? LogLevel { get; }

        public LogLevelSwitchModel(LoggingLevelSwitch logLevelSwitch, LogLevel? logLevel)
        {
            LogLevelSwitch = logLevelSwitch;
            LogLevel = logLevel;
        }
    }
}
