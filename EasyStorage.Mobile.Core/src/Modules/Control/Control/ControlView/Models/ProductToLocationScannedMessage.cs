/*
 * An empty messenger message; only the type and sender reach its subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ProductToLocationScannedMessage : MvxMessage
{
    public ProductToLocationScannedMessage(object sender) : base(sender)
    {
    }
}
