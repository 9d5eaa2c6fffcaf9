/*
 * Records when a progress indicator was last shown and hidden, and keeps a rolling log of up to
 * 300 progress actions as JSON strings. A show or hide is recorded only when the flag actually
 * changes, so repeated show calls keep the first start time.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;

namespace EasyStorage.Mobile.Core.Infrastructure.Logger;

public class LoggerProgressVisibleService
{
    private readonly ITimeService _timeService;
    private readonly LoggerJsonService _jsonService;
    private readonly Queue<string> _actionQueue = new();
    private const int MaxNumberOfActions = 300;
    private readonly object _lock = new();
    private DateTime? _lastProgressVisibleDate;
    private bool _isVisible;
    private DateTime? _lastProgressInVisibleDate;

    public LoggerProgressVisibleService(
        ITimeService timeService,
        LoggerJsonService jsonService)
    {
        _timeService = timeService;
        _jsonService = jsonService;
    }

    public void LogProgressVisible()
    {
        if (_isVisible == false)
        {
            _lastProgressVisibleDate = _timeService.GetCurrentDateTime();
            _isVisible = true;
        }
    }

    public void LogProgressInvisible()
    {
        if (_isVisible)
        {
            _lastProgressInVisibleDate = _timeService.GetCurrentDateTime();
            _isVisible = false;
        }
    }

    public double? GetDisplayTimeInMiliseconds()
    {
        // Subtracting nullable dates gives null until both a show and a hide have been recorded;
        // shown at 10:00:00.000 and hidden at 10:00:02.500 gives 2500.
        TimeSpan? ts = _lastProgressInVisibleDate - _lastProgressVisibleDate;
        return ts?.TotalMilliseconds;
    }

    public void AddAction(string name, object? data = null)
    {
        lock (_lock)
        {
            _actionQueue.Enqueue(_jsonService.Serialize(new { time = _timeService.GetCurrentDateTime(), name, data }));

            // Each add enqueues first and then trims the oldest entries, so after return the queue
            // holds at most MaxNumberOfActions items.
            while (_actionQueue.Count > MaxNumberOfActions)
            {
                _actionQueue.Dequeue();
            }
        }
    }

    public List<string> GetActions()
    {
        lock (_lock)
        {
            return _actionQueue.ToList();
        }
    }
}
