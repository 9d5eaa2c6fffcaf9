/*
 * Empty reply type for CreateMultiGroupRequest, with no members at all.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView
{
    public class CreateMultiGroupResponse
    {
    }
}
