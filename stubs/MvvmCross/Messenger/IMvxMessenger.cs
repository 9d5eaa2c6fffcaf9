// Stand-in for MvvmCross's Messenger plugin (not served here): the messenger interface.
namespace MvvmCross.Plugin.Messenger;

public interface IMvxMessenger
{
    /// <summary>
    /// Delivers, on the publishing thread, every published message that is a <typeparamref name="TMessage"/>
    /// (its own type or a subclass). Keep the token: a weak subscription ends when the token is collected.
    /// <paramref name="isSticky"/> must be false (sticky messages are not supported).
    /// </summary>
    MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak,
        string? tag = null, bool isSticky = false) where TMessage : MvxMessage;

    /// <summary>As Subscribe, delivering through the IMvxMainThreadAsyncDispatcher without waiting for it.</summary>
    MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak,
        string? tag = null) where TMessage : MvxMessage;

    void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;

    /// <summary>Delivers the message by its runtime type; <paramref name="isSticky"/> must be false.</summary>
    void Publish<TMessage>(TMessage message, bool isSticky = false) where TMessage : MvxMessage;
}
