/*
 * Builds a request for one sale's product stats, with its properties set once in the constructor.
 * Callers that leave out isMultiPick get false, so only callers that pass true ask for multi-pick
 * stats.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetSaleProductStatsRequest : EasyStorageApiRequest<GetSaleProductStatsResponse>
    {
        public Guid SaleId { get; }
        public bool IsMultiPick { get; }

        public GetSaleProductStatsRequest(Guid saleId, bool isMultiPick = false)
        {
            SaleId = saleId;
            IsMultiPick = isMultiPick;
        }
    }
}
