/*
 * A messenger message with no data of its own; subscribers see only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class RequestFocusOnFinishControlButtonMessage : MvxMessage
{
    public RequestFocusOnFinishControlButtonMessage(object sender) : base(sender)
    {
    }
}
