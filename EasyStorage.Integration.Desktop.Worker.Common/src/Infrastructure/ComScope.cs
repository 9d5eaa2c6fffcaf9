using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Logger;

namespace EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

/// <summary>
/// Releases the tracked COM objects in reverse order of tracking. A failed release is logged and
/// not thrown, so disposing never replaces an exception already leaving the using block.
/// </summary>
public sealed class ComScope : IDisposable
{
    private readonly ILoggerService<ComScope> _loggerService;
    private readonly Stack<object> _trackedObjects = new();

    public ComScope(ILoggerService<ComScope> loggerService)
    {
        _loggerService = loggerService;
    }

    /// <summary>
    /// Null is returned as it is and not tracked.
    /// </summary>
    public T Track<T>(T comObject)
    {
        if (comObject != null)
        {
            _trackedObjects.Push(comObject);
        }

        return comObject;
    }

    public void Dispose()
    {
        while (_trackedObjects.Count > 0)
        {
            var comObject = _trackedObjects.Pop();
            try
            {
                comObject.ReleaseComObject();
            }
            catch (Exception exception)
            {
                _loggerService.CreateEvent($"Error releasing COM object.")
                    .AddProperty("ComObjectType", comObject.GetType().FullName)
                    .AddException(exception)
                    .LogError();
            }
        }
    }
}
