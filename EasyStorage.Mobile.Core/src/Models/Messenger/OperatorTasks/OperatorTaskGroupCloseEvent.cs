/*
 * MvvmCross messenger message with no payload; subscribers receive only its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;

public class OperatorTaskGroupCloseEvent : MvxMessage
{
    public OperatorTaskGroupCloseEvent(object sender) : base(sender)
    {
    }
}
