/*
 * Messenger request that carries no data beyond its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class GetSelectedDeliveryListRowModel : MvxMessage
{
    public GetSelectedDeliveryListRowModel(object sender) : base(sender) { }
}
