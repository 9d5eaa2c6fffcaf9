/*
 * Builds a request to print waybills for several sales on a printer named by a string id, in an
 * integer zone. The sale id list is stored by reference, not copied.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class PrintSaleWaybillsRequest : EasyStorageApiRequest<PrintSaleWaybillsResponse>
    {
        public List<Guid> SaleIds { get; }
        public string PrinterId { get; }
        public int ZoneId { get; }

        public PrintSaleWaybillsRequest(List<Guid> saleIds, string printerId, int zoneId)
        {
            SaleIds = saleIds;
            PrinterId = printerId;
            ZoneId = zoneId;
        }
    }
}
