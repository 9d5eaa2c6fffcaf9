/*
 * Pushes properties onto Serilog's LogContext and keeps each returned handle. Dispose releases the
 * handles from the newest to the oldest, undoing the pushes in reverse order.
 */
using Serilog.Context;

namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggerContextScope : IDisposable
{
    private readonly List<IDisposable> _properties = [];

    public LoggerContextScope SetProperty(LoggerContextProperty loggerContextProperty)
    {
        _properties.Add(LogContext.PushProperty(
            loggerContextProperty.Name, loggerContextProperty.Value, loggerContextProperty.DestructureObjects));

        return this;
    }

    public void Dispose()
    {
        for (var i = _properties.Count - 1; i >= 0; i--)
        {
            _properties[i].Dispose();
        }
    }
}
