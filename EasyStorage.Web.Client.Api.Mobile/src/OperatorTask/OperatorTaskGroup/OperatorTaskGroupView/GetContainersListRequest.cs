/*
 * Names one operator task group by id for a container listing; its reply type is
 * GetContainersListResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetContainersListRequest : EasyStorageApiRequest<GetContainersListResponse>
    {
        public Guid OperatorTaskGroupId { get; }
        public GetContainersListRequest(Guid operatorTaskGroupId)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
        }
    }
}
