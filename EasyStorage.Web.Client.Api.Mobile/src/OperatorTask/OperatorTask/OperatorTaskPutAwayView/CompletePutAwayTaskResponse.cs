/*
 * Reply to CompletePutAwayTaskRequest holding one Success flag.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPutAwayView
{
    public class CompletePutAwayTaskResponse
    {
        public bool Success { get; set; }
    }
}
