/*
 * Messenger message carrying one delivery list row model, read-only and set only in the
 * constructor.
 */
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class SelectedDeliveryListRowModelFetched : MvxMessage
{
    public SelectedDeliveryListRowModelFetched(object sender, DeliveryListRowModel deliveryListRowModel) : base(sender)
    {
        DeliveryListRowModel = deliveryListRowModel;
    }

    public DeliveryListRowModel DeliveryListRowModel { get; }
}
