/*
 * Reply to CompletePickMoveWholeContainerTaskRequest holding one Success flag.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class CompletePickMoveWholeContainerTaskResponse
    {
        public bool Success { get; set; }
    }
}
