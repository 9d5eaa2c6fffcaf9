/*
 * A payload-free messenger message; subscribers get just its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class RequestFocusOnProductControlMessage : MvxMessage
{
    public RequestFocusOnProductControlMessage(object sender) : base(sender)
    {
    }
}
