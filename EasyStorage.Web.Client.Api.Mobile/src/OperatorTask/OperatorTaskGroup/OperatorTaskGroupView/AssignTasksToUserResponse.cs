/*
 * Empty reply type for AssignTasksToUserRequest, with no members at all.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class AssignTasksToUserResponse
    {
    }
}
