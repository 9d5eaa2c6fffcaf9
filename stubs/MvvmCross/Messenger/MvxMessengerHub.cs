// Stand-in for MvvmCross's Messenger plugin (not served here): an in-process messenger.
using MvvmCross.Base;

namespace MvvmCross.Plugin.Messenger;

public class MvxMessengerHub : IMvxMessenger
{
    private readonly IMvxMainThreadAsyncDispatcher? _mainThreadDispatcher;
    private readonly object _lock = new();
    private readonly List<Entry> _entries = new();

    /// <param name="mainThreadDispatcher">Used by SubscribeOnMainThread; without one those deliveries run on the publishing thread.</param>
    public MvxMessengerHub(IMvxMainThreadAsyncDispatcher? mainThreadDispatcher = null)
    {
        _mainThreadDispatcher = mainThreadDispatcher;
    }

    public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak,
        string? tag = null, bool isSticky = false) where TMessage : MvxMessage
    {
        ArgumentNullException.ThrowIfNull(deliveryAction);
        if (isSticky)
            throw new NotSupportedException("Sticky subscriptions are not supported by this messenger.");

        return Add(typeof(TMessage), message => deliveryAction((TMessage)message), reference);
    }

    public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak,
        string? tag = null) where TMessage : MvxMessage
    {
        ArgumentNullException.ThrowIfNull(deliveryAction);
        return Add(typeof(TMessage), message =>
        {
            if (_mainThreadDispatcher is null)
                deliveryAction((TMessage)message);
            else
                _ = _mainThreadDispatcher.ExecuteOnMainThreadAsync(() => deliveryAction((TMessage)message));
        }, reference);
    }

    public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
        => subscriptionToken?.Dispose();

    public void Publish<TMessage>(TMessage message, bool isSticky = false) where TMessage : MvxMessage
    {
        ArgumentNullException.ThrowIfNull(message);
        if (isSticky)
            throw new NotSupportedException("Sticky messages are not supported by this messenger.");

        var receivers = new List<Subscription>();
        lock (_lock)
        {
            _entries.RemoveAll(entry => !entry.TryGet(out _));
            foreach (var entry in _entries)
            {
                if (entry.TryGet(out var subscription) && subscription.MessageType.IsInstanceOfType(message))
                    receivers.Add(subscription);
            }
        }

        foreach (var subscription in receivers)
        {
            if (!subscription.Ended)
                subscription.Deliver(message);
        }
    }

    /// <summary>
    /// Subscribing and unsubscribing publish no MvxSubscriberChangeMessage here, unlike MvvmCross's
    /// hub, which announces changes in subscriber counts.
    /// </summary>
    private MvxSubscriptionToken Add(Type messageType, Action<MvxMessage> deliver, MvxReference reference)
    {
        var subscription = new Subscription(messageType, deliver);
        var entry = new Entry(subscription, reference);
        lock (_lock)
            _entries.Add(entry);

        return new MvxSubscriptionToken(subscription, () =>
        {
            subscription.Ended = true;
            lock (_lock)
                _entries.Remove(entry);
        });
    }

    private sealed class Subscription(Type messageType, Action<MvxMessage> deliver)
    {
        public Type MessageType { get; } = messageType;

        public Action<MvxMessage> Deliver { get; } = deliver;

        public volatile bool Ended;
    }

    /// <summary>The hub's hold on a subscription: strong, or weak so that only the token keeps it alive.</summary>
    private sealed class Entry
    {
        private readonly Subscription? _strong;
        private readonly WeakReference<Subscription>? _weak;

        public Entry(Subscription subscription, MvxReference reference)
        {
            if (reference == MvxReference.Strong)
                _strong = subscription;
            else
                _weak = new WeakReference<Subscription>(subscription);
        }

        public bool TryGet(out Subscription subscription)
        {
            if (_strong is not null)
            {
                subscription = _strong;
                return true;
            }

            return _weak!.TryGetTarget(out subscription!);
        }
    }
}
