/*
 * A payload-free messenger message carrying only its sender to subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

public class ProductScannedMessage : MvxMessage
{
    public ProductScannedMessage(object sender) : base(sender)
    {
    }
}
