/*
 * Messenger message carrying the delivery storage row whose lock state changed; StorageModel has a
 * public setter, so it can be replaced after construction.
 */
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class DeliveryStorageIsLockedPropertyChanged : MvxMessage
{
    public DeliveryStorageListRowModel StorageModel { get; set; }

    public DeliveryStorageIsLockedPropertyChanged(object sender, DeliveryStorageListRowModel storageModel) : base(sender)
    {
        StorageModel = storageModel;
    }
}
