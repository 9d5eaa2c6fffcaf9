/*
 * Reply carrying the Guid of the recreated task group rather than a single task id, set only
 * through its constructor.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPutAwayView
{
    using System;

    public class ReCreatePutAwayTaskResponse
    {
        public ReCreatePutAwayTaskResponse(Guid reCreatedOperatorTaskGroupId)
        {
            ReCreatedOperatorTaskGroupId = reCreatedOperatorTaskGroupId;
        }

        public Guid ReCreatedOperatorTaskGroupId { get; }
    }
}
