/*
 * Asks for the control list of several multi-pick sales given by their ids; the list is passed on
 * as it is.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetControlMultiPickSalesListRequest : EasyStorageApiRequest<GetControlMultiPickSalesListResponse>
    {
        public List<Guid> SaleIds { get; }

        public GetControlMultiPickSalesListRequest(List<Guid> saleIds)
        {
            SaleIds = saleIds;
        }
    }
}
