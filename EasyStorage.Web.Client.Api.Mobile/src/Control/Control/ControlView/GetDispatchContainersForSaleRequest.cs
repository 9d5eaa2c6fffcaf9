/*
 * Builds a request for an operator task group and a list of sale ids, with
 * GetDispatchContainersForSaleResponse as its base type's argument. The list is stored by
 * reference, so later changes the caller makes to it show through SaleIds.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetDispatchContainersForSaleRequest : EasyStorageApiRequest<GetDispatchContainersForSaleResponse>
    {
        public Guid OperatorTaskGroupId { get; }
        public List<Guid> SaleIds { get; }

        public GetDispatchContainersForSaleRequest(Guid operatorTaskGroupId, List<Guid> saleIds)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
            SaleIds = saleIds;
        }
    }
}
