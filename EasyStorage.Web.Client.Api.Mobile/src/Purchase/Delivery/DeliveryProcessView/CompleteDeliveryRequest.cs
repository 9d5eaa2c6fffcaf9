/*
 * Request to complete the delivery named by DeliveryId; its generic argument ties it to
 * CompleteDeliveryResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class CompleteDeliveryRequest : EasyStorageApiRequest<CompleteDeliveryResponse>
	{
		public Guid DeliveryId { get; }

		public CompleteDeliveryRequest(Guid deliveryId)
		{
			this.DeliveryId = deliveryId;
		}
	}
}
