/*
 * Messenger request with no payload; its type alone signals the refresh.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class RefreshDeliveryListRequest : MvxMessage
{
    public RefreshDeliveryListRequest(object sender) : base(sender) { }
}
