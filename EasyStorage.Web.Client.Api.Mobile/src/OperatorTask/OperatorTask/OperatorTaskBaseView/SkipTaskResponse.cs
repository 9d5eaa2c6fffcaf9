/*
 * Reply to skipping a task: a success flag and nullable ids for a created pick-move-basket task or
 * pick task.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView
{
    public class SkipTaskResponse
    {
        public bool Success { get; set; }

        public Guid? CreatedPickMoveBasketTaskId { get; set; }

        public Guid? CreatedPickTaskId { get; set; }
    }
}
