/*
 * Request with no members; its generic base ties it to GetOperatorTasksFiltersOptionsResponse.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    public class GetOperatorTasksFiltersOptionsRequest : EasyStorageApiRequest<GetOperatorTasksFiltersOptionsResponse>
    {
    }
}
