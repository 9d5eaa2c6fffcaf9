/*
 * Reply to CompletePickMoveBasketTaskRequest holding a single Success flag.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class CompletePickMoveBasketTaskResponse
    {
        public bool Success { get; set; }
    }
}
