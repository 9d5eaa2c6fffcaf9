/*
 * Request model for completing a stocktake task at a location, with optional container and group
 * ids and an invalid-data flag.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks.TaskTypes.Stocktake;

public class CompleteStocktakeRequest
{
    public Guid OperatorTaskId { get; set; }
    public Guid LocationId { get; set; }
    public Guid? ContainerId { get; set; }
    public Guid? OperatorTaskGroupId { get; set; }
    public bool CompleteDueToInvalidData { get; set; }
}
