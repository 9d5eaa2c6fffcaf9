/*
 * Starts a log event from a message template; the event is written by one of its Log* calls.
 */
namespace EasyStorage.Common.Infrastructure.Logger;

public interface ILoggerServiceBase
{
    LogEventBuilder CreateEvent(FormattableString messageTemplate);
}
