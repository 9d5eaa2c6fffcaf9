/*
 * Request scoped to one delivery and one product, both Guids set in the constructor, for the
 * storages where that product was received.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class GetReceivedProductStoragesRequest : EasyStorageApiRequest<GetReceivedProductStoragesResponse>
    {
        public Guid DeliveryId { get; }

        public Guid ProductId { get; }

        public GetReceivedProductStoragesRequest(Guid deliveryId, Guid productId)
        {
            DeliveryId = deliveryId;
            ProductId = productId;
        }
    }
}
