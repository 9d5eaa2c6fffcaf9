/*
 * Carries the list of sale ids to group together; the list reference is stored as passed and is
 * not copied.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView
{
    public class CreateMultiGroupRequest : EasyStorageApiRequest<CreateMultiGroupResponse>
    {
        public List<Guid> SaleIds { get; }

        public CreateMultiGroupRequest(List<Guid> saleIds)
        {
            SaleIds = saleIds;
        }
    }
}
