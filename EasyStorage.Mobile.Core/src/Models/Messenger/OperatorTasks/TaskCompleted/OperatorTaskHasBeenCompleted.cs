/*
 * Base messenger message for a completed operator task. Only the task type is fixed at
 * construction; the next-task flag, source storage barcode and previous index stay settable for
 * subclasses and subscribers.
 */
using MvvmCross.Plugin.Messenger;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;

public class OperatorTaskHasBeenCompleted : MvxMessage
{
    public OperatorTaskType TaskType { get; }
    public bool NextTaskHasBeenStarted { get; set; }
    public string SourceStorageBarcode { get; set; }
    public int? PreviousTaskIndex { get; set; }

    public OperatorTaskHasBeenCompleted(object sender, OperatorTaskType taskType) : base(sender)
    {
        TaskType = taskType;
    }
}
