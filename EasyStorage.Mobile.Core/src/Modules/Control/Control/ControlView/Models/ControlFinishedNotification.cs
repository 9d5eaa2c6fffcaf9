/*
 * A messenger message with no payload; subscribers use only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ControlFinishedNotification : MvxMessage
{
    public ControlFinishedNotification(object sender) : base(sender)
    {
    }
}
