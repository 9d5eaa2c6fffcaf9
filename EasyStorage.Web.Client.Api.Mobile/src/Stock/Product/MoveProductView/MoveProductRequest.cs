/*
 * Request to move a quantity of one product from a source storage to a destination storage, with
 * all values fixed in the constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView
{
	public partial class MoveProductRequest : EasyStorageApiRequest<MoveProductResponse>
	{
		public Guid ProductId { get; }
		public int Quantity { get; }
		public Guid SourceStorageId { get; }
		public Guid DestinationStorageId { get; }

		/// <summary>
		/// Source and destination ids are both Guid, so swapped arguments still compile.
		/// </summary>
		public MoveProductRequest(Guid productId, int quantity, Guid sourceStorageId, Guid destinationStorageId)
		{
			this.ProductId = productId;
			this.Quantity = quantity;
			this.SourceStorageId = sourceStorageId;
			this.DestinationStorageId = destinationStorageId;
		}
	}
}
