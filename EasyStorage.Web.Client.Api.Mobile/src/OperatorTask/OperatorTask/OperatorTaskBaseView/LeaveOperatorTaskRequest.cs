/*
 * Request carrying only the Guid of the operator task to leave, set once in the constructor and
 * paired with LeaveOperatorTaskResponse.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView
{
    public class LeaveOperatorTaskRequest : EasyStorageApiRequest<LeaveOperatorTaskResponse>
    {
        public Guid OperatorTaskId { get; }

        public LeaveOperatorTaskRequest(Guid operatorTaskId)
        {
            OperatorTaskId = operatorTaskId;
        }
    }
}
