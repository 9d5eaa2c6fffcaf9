/*
 * Reduced copy of an operator task row that keeps only the id, type, source storage, destination
 * zone, product, quantity and the already localized description. Values are copied once in the
 * constructor, so later changes to the row do not reach this object.
 */
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using System;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks;

public class UserVisibleTask
{
    public UserVisibleTask(OperatorTaskListRowModel task)
    {
        Id = task.Id;
        DestinationStorageZoneId = task.DestinationStorageZoneId;
        SourceStorageId = task.SourceStorageId;
        Description = task.Description;
        ProductId = task.ProductId;
        Quantity = task.Quantity;
        OperatorTaskTypeId = task.OperatorTaskTypeId;
    }

    public OperatorTaskType OperatorTaskTypeId { get; set; }
    public Guid Id { get; set; }
    public int? DestinationStorageZoneId { get; set; }
    public Guid? SourceStorageId { get; set; }
    public string Description { get; set; }
    public Guid? ProductId { get; set; }
    public int Quantity { get; set; }
}
