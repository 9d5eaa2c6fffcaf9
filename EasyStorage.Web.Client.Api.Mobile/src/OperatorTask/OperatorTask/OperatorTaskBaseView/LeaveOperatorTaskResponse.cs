/*
 * Empty reply for LeaveOperatorTaskRequest, carrying no fields at all.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView
{
    public class LeaveOperatorTaskResponse
    {
    }
}
