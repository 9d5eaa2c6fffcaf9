/*
 * An empty messenger message; subscribers act on its type and sender alone.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ProductNotMatchedScannedMessage : MvxMessage
{
    public ProductNotMatchedScannedMessage(object sender) : base(sender)
    {
    }
}
