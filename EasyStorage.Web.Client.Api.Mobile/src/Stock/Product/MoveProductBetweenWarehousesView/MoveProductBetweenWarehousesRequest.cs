/*
 * Request to move a quantity of one product between warehouses. It names the source and
 * destination storages and the source and destination warehouses. All six values are fixed in the
 * constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView
{
	public partial class MoveProductBetweenWarehousesRequest : EasyStorageApiRequest<MoveProductBetweenWarehousesResponse>
	{
		public Guid ProductId { get; }
		public int Quantity { get; }
		public Guid SourceStorageId { get; }
		public Guid DestinationStorageId { get; }
		public Guid SourceWarehouseId { get; }
		public Guid DestinationWarehouseId { get; }

		/// <summary>
		/// Four Guid parameters sit in a row, so the order has to be source storage, destination
		/// storage, source warehouse, destination warehouse; swapping two still compiles.
		/// </summary>
		public MoveProductBetweenWarehousesRequest(Guid productId, int quantity, Guid sourceStorageId, Guid destinationStorageId, Guid sourceWarehouseId, Guid destinationWarehouseId)
		{
			this.ProductId = productId;
			this.Quantity = quantity;
			this.SourceStorageId = sourceStorageId;
			this.DestinationStorageId = destinationStorageId;
			this.SourceWarehouseId = sourceWarehouseId;
			this.DestinationWarehouseId = destinationWarehouseId;
		}
	}
}
