/*
 * Reply holding the Guid of a pick-move basket task, or null when none is returned.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class FinishPickingContainerAndLeaveOperatorTaskPickBatchResponse
    {
        public Guid? PickMoveBasketOperatorTaskId { get; set; }
    }
}
