/*
 * Same shape as the finish-and-leave reply: an optional pick-move basket task id.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class FinishPickingContainerResponse
    {
        public Guid? PickMoveBasketOperatorTaskId { get; set; }
    }
}
