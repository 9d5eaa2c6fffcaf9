/*
 * Request model carrying only the id of the task to recreate.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks.TaskTypes.Putaway;

public class RecreatePutAwayTaskRequest
{
    public Guid TaskId { get; set; }
}
