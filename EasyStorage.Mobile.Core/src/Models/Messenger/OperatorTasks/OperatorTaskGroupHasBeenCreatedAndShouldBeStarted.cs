/*
 * MvvmCross messenger message carrying the Guid of an operator task group; the constructor sets
 * the id and it cannot change afterwards.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;

public class OperatorTaskGroupHasBeenCreatedAndShouldBeStarted : MvxMessage
{
    public Guid GroupId { get; }
    public OperatorTaskGroupHasBeenCreatedAndShouldBeStarted(object sender, Guid groupId) : base(sender)
    {
        GroupId = groupId;
    }
}
