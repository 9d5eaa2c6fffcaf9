/*
 * MvvmCross messenger message with no payload; subscribers react to its type alone, and the sender
 * is its only data.
 */
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;

public class AssignTasksOperationCompletedRequest : MvxMessage
{
    public AssignTasksOperationCompletedRequest(object sender) : base(sender)
    {
    }
}
