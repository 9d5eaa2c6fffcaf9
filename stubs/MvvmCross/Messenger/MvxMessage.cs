// Stand-in for MvvmCross's Messenger plugin (not served here): messages, references and subscription tokens.
namespace MvvmCross.Plugin.Messenger;

public abstract class MvxMessage
{
    protected MvxMessage(object sender)
    {
        Sender = sender;
    }

    public object Sender { get; }
}

public enum MvxReference
{
    /// <summary>The subscription lives as long as its token: it ends when the token is disposed or collected.</summary>
    Weak,

    /// <summary>The subscription lives until its token is disposed.</summary>
    Strong,
}

/// <summary>Holds a subscription alive; disposing it unsubscribes.</summary>
public sealed class MvxSubscriptionToken : IDisposable
{
    private readonly object _subscription;
    private Action? _unsubscribe;

    internal MvxSubscriptionToken(object subscription, Action unsubscribe)
    {
        _subscription = subscription;
        _unsubscribe = unsubscribe;
    }

    public void Dispose() => Interlocked.Exchange(ref _unsubscribe, null)?.Invoke();
}
