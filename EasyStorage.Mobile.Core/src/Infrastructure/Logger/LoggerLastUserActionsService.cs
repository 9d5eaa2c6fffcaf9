/*
 * Keeps three short histories of recent requests, navigations and events, each a LimitedQueue of
 * time-stamped Item records built with capacity MaxSize. The Add methods stamp the entry with the
 * time service before taking the lock. The Get methods return a list copy taken under the same
 * lock, so readers such as the log enricher work on a snapshot while writers keep adding.
 */
using EasyStorage.Common.Infrastructure.LimitedQueue;
using EasyStorage.Common.Infrastructure.Time;

namespace EasyStorage.Mobile.Core.Infrastructure.Logger;

public class LoggerLastUserActionsService
{
    private const int MaxSize = 20;

    private readonly LimitedQueue<Item> _requestsQueue;
    private readonly LimitedQueue<Item> _navigationQueue;
    private readonly LimitedQueue<Item> _eventsQueue;
    /// <summary>
    /// One lock guards all three queues, so adding to one briefly blocks reads of the others.
    /// </summary>
    private readonly Lock _locker;
    private ITimeService _timeService;

    public LoggerLastUserActionsService(ITimeService timeService)
    {
        _timeService = timeService;
        _requestsQueue = new LimitedQueue<Item>(MaxSize);
        _navigationQueue = new LimitedQueue<Item>(MaxSize);
        _eventsQueue = new LimitedQueue<Item>(MaxSize);
        _locker = new Lock();
    }

    private Item CreateItem(string name, object? data = null)
    {
        // The timestamp is taken outside the lock, so two concurrent adds may enter the queue in
        // an order different from their Date values.
        return new Item { Date = _timeService.GetCurrentDateTime(), Name = name, Data = data };
    }

    public void AddNavigation(string name, object? data = null)
    {
        Item item = CreateItem(name, data);

        lock (_locker)
        {
            _navigationQueue.Enqueue(item);
        }
    }

    public void AddRequest(string name, object? data = null)
    {
        Item item = CreateItem(name, data);

        lock (_locker)
        {
            _requestsQueue.Enqueue(item);
        }
    }

    public void AddEvent(string name, object? data = null)
    {
        Item item = CreateItem(name, data);

        lock (_locker)
        {
            _eventsQueue.Enqueue(item);
        }
    }

    public List<Item> GetRequests()
    {
        lock (_locker)
        {
            return _requestsQueue.ToList();
        }
    }

    public List<Item> GetNavigations()
    {
        lock (_locker)
        {
            return _navigationQueue.ToList();
        }
    }

    public List<Item> GetEvents()
    {
        lock (_locker)
        {
            return _eventsQueue.ToList();
        }
    }
}

public class Item
{
    public DateTime Date { get; init; }
    public string Name { get; init; }
    public object? Data { get; init; }
}
