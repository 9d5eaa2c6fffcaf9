/*
 * Request for a product's amount on a storage, keyed by ProductId and SourceStorageId, both set
 * once in the constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView
{
	public partial class GetProductAmountOnStorageRequest : EasyStorageApiRequest<GetProductAmountOnStorageResponse>
	{
		public Guid ProductId { get; }
		public Guid SourceStorageId { get; }

		public GetProductAmountOnStorageRequest(Guid productId, Guid sourceStorageId)
		{
			ProductId = productId;
			SourceStorageId = sourceStorageId;
		}
	}
}
