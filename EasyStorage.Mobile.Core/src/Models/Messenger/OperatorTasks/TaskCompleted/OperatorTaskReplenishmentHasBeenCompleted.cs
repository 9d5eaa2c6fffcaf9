/*
 * Completion message for a replenishment task. The type is fixed to Replenishment and only the
 * inherited source storage barcode is filled; the other inherited fields keep their defaults.
 */
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;

public class OperatorTaskReplenishmentHasBeenCompleted : OperatorTaskHasBeenCompleted
{
    public OperatorTaskReplenishmentHasBeenCompleted(object sender, string sourceStorageBarcode)
        : base(sender, OperatorTaskType.Replenishment)
    {
        SourceStorageBarcode = sourceStorageBarcode;
    }
}
