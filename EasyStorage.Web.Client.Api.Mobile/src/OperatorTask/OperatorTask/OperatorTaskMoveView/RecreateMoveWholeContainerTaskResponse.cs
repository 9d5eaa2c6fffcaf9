/*
 * Reply carrying the new task's Guid, nullable so it may be absent.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class RecreateMoveWholeContainerTaskResponse
    {
        public Guid? CreatedTaskId { get; set; }
    }
}
