/*
 * Reply with a single success flag for starting a task.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    public class StartTaskResponse
    {
        public bool Success { get; set; }
    }
}
