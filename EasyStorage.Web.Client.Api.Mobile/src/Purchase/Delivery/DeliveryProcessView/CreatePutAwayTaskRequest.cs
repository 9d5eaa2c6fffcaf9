/*
 * Request to create a put-away task for a quantity of one product of a delivery, placed in a given
 * storage. The constructor is the only place its get-only values are set.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class CreatePutAwayTaskRequest : EasyStorageApiRequest<CreatePutAwayTaskResponse>
	{
		public CreatePutAwayTaskRequest(Guid deliveryId, Guid productId, int quantity, Guid storageId, int? destinationZoneId)
		{
			this.DeliveryId = deliveryId;
			this.ProductId = productId;
			this.Quantity = quantity;
			this.StorageId = storageId;
			this.DestinationZoneId = destinationZoneId;
		}

		public Guid DeliveryId { get; }
		public Guid ProductId { get; }
		public int Quantity { get; }
		public Guid StorageId { get; }
		/// <summary>
		/// May be null, unlike every other value here, which is a non-nullable Guid or int.
		/// </summary>
		public int? DestinationZoneId { get; }
	}
}
