/*
 * Request naming one product by Guid, set in the constructor, to fetch its delivery-related
 * details.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class GetProductForDeliveryRequest : EasyStorageApiRequest<GetProductForDeliveryResponse>
    {
        public Guid ProductId { get; }

        public GetProductForDeliveryRequest(Guid productId)
        {
            ProductId = productId;
        }
    }
}
