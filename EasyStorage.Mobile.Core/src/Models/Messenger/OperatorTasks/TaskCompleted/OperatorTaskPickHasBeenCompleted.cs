/*
 * Completion message for a pick task. It records where the picked goods went: destination storage
 * barcode, id and type, plus the source zone, task group and product. Everything is set once in
 * the constructor, except the inherited settable fields.
 */
using MvvmCross.Plugin.Messenger;
using System;
using EasyStorage.Common.Modules.Warehouse.Storage;

namespace EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;

public class OperatorTaskPickHasBeenCompleted : OperatorTaskHasBeenCompleted
{
    public string DestinationStorageBarcode { get; }
    public Guid? DestinationStorageId { get; }
    public StorageType? DestinationStorageTypeId { get; }
    public int? SourceZoneId { get; }
    public Guid OperatorTaskGroupId { get; }
    public Guid? ProductId { get; }

    /// <summary>
    /// The base type is pinned to PickProduct. The non-nullable previewTaskIndex is stored in the
    /// inherited nullable PreviousTaskIndex, so a newly built message always has an index.
    /// </summary>
    public OperatorTaskPickHasBeenCompleted(object sender, string destinationStorageBarcode, Guid? destinationStorageId, StorageType? destinationStorageTypeId, Guid operatorTaskGroupId, int? sourceZoneId, string sourceStorageBarcode, Guid? productId, int previewTaskIndex)
        : base(sender, Common.Modules.OperatorTask.OperatorTask.OperatorTaskType.PickProduct)
    {
        DestinationStorageBarcode = destinationStorageBarcode;
        DestinationStorageId = destinationStorageId;
        DestinationStorageTypeId = destinationStorageTypeId;
        OperatorTaskGroupId = operatorTaskGroupId;
        SourceZoneId = sourceZoneId;
        SourceStorageBarcode = sourceStorageBarcode;
        ProductId = productId;
        PreviousTaskIndex = previewTaskIndex;
    }
}
