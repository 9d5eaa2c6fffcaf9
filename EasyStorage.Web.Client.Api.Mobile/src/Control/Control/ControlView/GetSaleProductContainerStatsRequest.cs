/*
 * Builds a request that pairs a container id with a sale id. Both are plain Guids, set once in the
 * constructor, and GetSaleProductContainerStatsResponse is the base type's argument.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetSaleProductContainerStatsRequest : EasyStorageApiRequest<GetSaleProductContainerStatsResponse>
    {
        public Guid ContainerId { get; }
        public Guid SaleId { get; }

        public GetSaleProductContainerStatsRequest(Guid containerId, Guid saleId)
        {
            ContainerId = containerId;
            SaleId = saleId;
        }
    }
}
