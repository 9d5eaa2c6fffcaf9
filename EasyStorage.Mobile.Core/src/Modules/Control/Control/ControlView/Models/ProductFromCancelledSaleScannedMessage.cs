/*
 * An empty messenger message; only its type and sender reach subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ProductFromCancelledSaleScannedMessage : MvxMessage
{
    public ProductFromCancelledSaleScannedMessage(object sender) : base(sender)
    {
    }
}
