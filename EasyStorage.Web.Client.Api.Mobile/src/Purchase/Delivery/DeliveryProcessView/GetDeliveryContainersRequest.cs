/*
 * Request for the containers of one delivery, named by DeliveryId; the reply type is
 * GetDeliveryContainersResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class GetDeliveryContainersRequest : EasyStorageApiRequest<GetDeliveryContainersResponse>
	{
		public Guid DeliveryId { get; }
		public GetDeliveryContainersRequest(Guid deliveryId)
		{
			this.DeliveryId = deliveryId;
		}
	}
}
