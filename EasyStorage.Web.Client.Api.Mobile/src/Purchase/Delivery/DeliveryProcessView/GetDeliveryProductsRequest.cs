/*
 * Request for the products of a delivery, optionally narrowed by storage and by filter text.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class GetDeliveryProductsRequest : EasyStorageApiRequest<GetDeliveryProductsResponse>
	{
		public Guid DeliveryId { get; }
		public Guid? StorageId { get; }
		public string FilterText { get; }

		/// <summary>
		/// storageId and filterText default to null, so new GetDeliveryProductsRequest(id) sends
		/// only the delivery id.
		/// </summary>
		public GetDeliveryProductsRequest(Guid deliveryId, Guid? storageId = null, string filterText = null)
		{
			this.DeliveryId = deliveryId;
			this.StorageId = storageId;
			this.FilterText = filterText;
		}
	}
}
