/*
 * MvvmCross messenger message with no payload; subscribers get only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;

public class CloseDeliveryProcess : MvxMessage
{
    public CloseDeliveryProcess(object sender) : base(sender)
    {
    }
}
