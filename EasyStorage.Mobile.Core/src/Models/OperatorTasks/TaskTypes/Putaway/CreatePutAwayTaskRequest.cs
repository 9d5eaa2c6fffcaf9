/*
 * Settable request model for creating a putaway task from a delivery, with product, quantity,
 * storage and an optional destination zone.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;
using System;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks.TaskTypes.Putaway;

public class CreatePutAwayTaskRequest
{
    public Guid DeliveryId { get; set; }
    public Guid ProductId { get; set; }
    public int Quantity { get; set; }
    public Guid StorageId { get; set; }
    public int? DestinationZoneId { get; set; }
}
