/*
 * Unsubscribes a messenger token of message type T only when a token exists, so a subscription
 * that was never made can be passed safely.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Infrastructure.Extensions
{
    public static class MvxExtensions
    {        
        public static void UnsubscribeIfNotNull<T>(this IMvxMessenger messenger, MvxSubscriptionToken? mvxSubscriptionId) where T : MvxMessage
        {
            if (mvxSubscriptionId != null)
            {
                messenger.Unsubscribe<T>(mvxSubscriptionId);
            }
        }
    }
}
