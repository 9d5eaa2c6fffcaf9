/*
 * Wraps a GetAllTasksFromGroupFilterModel, null by default, as its only member, and its reply is
 * GetTasksByGroupResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetTasksByGroupRequest : EasyStorageApiRequest<GetTasksByGroupResponse>
    {
        public GetAllTasksFromGroupFilterModel Filter { get; set; }
    }
}
