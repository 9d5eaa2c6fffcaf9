/*
 * Names the operator task group to leave. Its reply type is LeavePickOperatorTaskGroupResponse,
 * whose name does not mirror the request's name.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class LeaveOperatorTaskGroupRequest : EasyStorageApiRequest<LeavePickOperatorTaskGroupResponse>
    {
        public Guid OperatorTaskGroupId { get; }

        public LeaveOperatorTaskGroupRequest(Guid operatorTaskGroupId)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
        }
    }
}
