using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Purchase.DeliveryProcess.View._grid._models;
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
