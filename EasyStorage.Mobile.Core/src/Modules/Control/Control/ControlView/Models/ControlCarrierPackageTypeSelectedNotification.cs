/*
 * An empty messenger message that carries only its sender, so subscribers react to its type alone.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ControlCarrierPackageTypeSelectedNotification : MvxMessage
{
    public ControlCarrierPackageTypeSelectedNotification(object sender) : base(sender)
    {
    }
}
