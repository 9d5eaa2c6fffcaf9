/*
 * Request naming a multi-pick task group by Guid, set in the constructor, to get the sales in that
 * group.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetSalesInMultiPickGroupRequest : EasyStorageApiRequest<GetSalesInMultiPickGroupResponse>
    {
        public Guid OperatorTaskGroupId { get; }

        public GetSalesInMultiPickGroupRequest(Guid operatorTaskGroupId)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
        }
    }
}
