/*
 * Request recording receipt of a quantity of one product of a delivery onto a storage. It can
 * carry an expiration date, batch number and manufacturing date, which may each be null, plus
 * flags for receiving on a container and for tracking the delivery number. All ten values are
 * fixed in the constructor, whose parameters follow the order of the properties.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Warehouse.Zone;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class DeliveryReceiveRequest : EasyStorageApiRequest<DeliveryReceiveResponse>
	{
		public Guid DeliveryId { get; }
		public Guid ProductId { get; }
		public int Quantity { get; }
		public Guid StorageId { get; }
		public bool ReceiveOnContainer { get; }
		/// <summary>
		/// Nullable zone id; the constructor does not check it against ReceiveOnContainer, so
		/// either can be set without the other.
		/// </summary>
		public int? ContainerDestinationZoneId { get; }
		public DateTime? ExpirationDate { get; }
		public string BatchNumber { get; }
		public DateTime? ManufacturingDate { get; }
		public bool TrackDeliveryNumber { get; }

		public DeliveryReceiveRequest(Guid deliveryId, Guid productId, int quantity, Guid storageId, bool receiveOnContainer, int? containerDestinationZoneId, DateTime? expirationDate, string batchNumber, DateTime? manufacturingDate, bool trackDeliveryNumber)
		{
			this.DeliveryId = deliveryId;
			this.ProductId = productId;
			this.Quantity = quantity;
			this.StorageId = storageId;
			this.ReceiveOnContainer = receiveOnContainer;
			this.ContainerDestinationZoneId = containerDestinationZoneId;
			this.ExpirationDate = expirationDate;
			this.BatchNumber = batchNumber;
			this.ManufacturingDate = manufacturingDate;
			this.TrackDeliveryNumber = trackDeliveryNumber;
		}
	}
}
