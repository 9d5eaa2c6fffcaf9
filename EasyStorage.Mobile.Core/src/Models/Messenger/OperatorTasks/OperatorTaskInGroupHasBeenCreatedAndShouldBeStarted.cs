/*
 * MvvmCross messenger message carrying the Guid of a single operator task; the constructor sets
 * the id and it cannot change afterwards.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;

public class OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted : MvxMessage
{
    public Guid TaskId { get; }
    public OperatorTaskInGroupHasBeenCreatedAndShouldBeStarted(object sender, Guid taskId) : base(sender)
    {
        TaskId = taskId;
    }
}
