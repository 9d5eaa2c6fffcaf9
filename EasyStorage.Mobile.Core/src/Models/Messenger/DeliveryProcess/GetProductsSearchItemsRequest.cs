/*
 * Messenger request without payload, identified by its type and sender alone.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class GetProductsSearchItemsRequest : MvxMessage
{
    public GetProductsSearchItemsRequest(object sender) : base(sender) { }
}
