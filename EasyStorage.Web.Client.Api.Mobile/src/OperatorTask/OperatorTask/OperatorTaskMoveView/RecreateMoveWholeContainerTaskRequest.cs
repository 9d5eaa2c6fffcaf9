/*
 * Request naming, by Guid, a whole-container move task to recreate; the id is fixed at
 * construction and paired with RecreateMoveWholeContainerTaskResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class RecreateMoveWholeContainerTaskRequest : EasyStorageApiRequest<RecreateMoveWholeContainerTaskResponse>
    {
        public Guid TaskId { get; }
        
        public RecreateMoveWholeContainerTaskRequest(Guid taskId)
        {
            TaskId = taskId;
        }
    }
}
