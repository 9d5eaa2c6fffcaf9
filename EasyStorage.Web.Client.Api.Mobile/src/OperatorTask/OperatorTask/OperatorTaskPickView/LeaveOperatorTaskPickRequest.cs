/*
 * Pick-view counterpart of LeaveOperatorTaskRequest, holding the same single task Guid but paired
 * with LeaveOperatorTaskPickResponse.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class LeaveOperatorTaskPickRequest : EasyStorageApiRequest<LeaveOperatorTaskPickResponse>
    {
        public Guid OperatorTaskId { get; }

        public LeaveOperatorTaskPickRequest(Guid operatorTaskId)
        {
            OperatorTaskId = operatorTaskId;
        }
    }
}
