/*
 * A messenger message without payload; subscribers learn only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ProductFromNotFullyPickedSaleScannedMessage : MvxMessage
{
    public ProductFromNotFullyPickedSaleScannedMessage(object sender) : base(sender)
    {
    }
}
