/*
 * Request naming, by Guid, the put-away task to recreate, set once in the constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPutAwayView
{
    public class ReCreatePutAwayTaskRequest : EasyStorageApiRequest<ReCreatePutAwayTaskResponse>
    {
        public ReCreatePutAwayTaskRequest(Guid taskId)
        {
            TaskId = taskId;
        }

        public Guid TaskId { get; }
    }
}
