/*
 * Wraps another Serilog sink and passes every event on to it. An event above Warning whose source
 * is not EasyStorage is rebuilt at Warning with the same timestamp, exception, template and
 * properties. Any other event passes through unchanged.
 */
using Serilog.Core;
using Serilog.Events;
using Serilog.Filters;

namespace EasyStorage.Common.Infrastructure.Logger;

public class SerilogChangeLogLevelToWarningForLogEventsNotFromEasyStorageWrapper : ILogEventSink, IDisposable
{
    // This applies to all messages above LogEventLevel.Warning
    // which do not come from the application's own logger.
    // These messages are mapped to LogEventLevel.Warning
    private readonly ILogEventSink _wrappedSink;

    public SerilogChangeLogLevelToWarningForLogEventsNotFromEasyStorageWrapper(ILogEventSink wrappedSink)
    {
        _wrappedSink = wrappedSink;
    }

    public void Emit(LogEvent logEvent)
    {
        if (logEvent.Level > LogEventLevel.Warning &&
            !Matching.FromSource("EasyStorage")(logEvent))
        {
            // A new event is built instead of changing the level on the old one; for example, an
            // Error from another source arrives as a Warning.
            var modifiedLogEvent = new LogEvent(logEvent.Timestamp, LogEventLevel.Warning, logEvent.Exception,
                logEvent.MessageTemplate,
                logEvent.Properties.Select(kvp => new LogEventProperty(kvp.Key, kvp.Value)));

            _wrappedSink.Emit(modifiedLogEvent);

            return;
        }

        _wrappedSink.Emit(logEvent);
    }

    /// <summary>
    /// Disposes the inner sink only when it implements IDisposable.
    /// </summary>
    public void Dispose()
    {
        (_wrappedSink as IDisposable)?.Dispose();
    }
}
