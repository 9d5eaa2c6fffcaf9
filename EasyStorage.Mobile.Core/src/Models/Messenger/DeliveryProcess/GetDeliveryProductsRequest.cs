/*
 * Messenger request with no payload; only its type and sender carry meaning.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class GetDeliveryProductsRequest : MvxMessage
{
    public GetDeliveryProductsRequest(object sender) : base(sender) { }
}
