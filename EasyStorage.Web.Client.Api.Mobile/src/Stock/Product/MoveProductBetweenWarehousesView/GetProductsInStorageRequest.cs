/*
 * Request for the products in a storage; same shape as in ConvertProductView, but bound to this
 * namespace's response type.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView
{
	public partial class GetProductsInStorageRequest : EasyStorageApiRequest<GetProductsInStorageResponse>
	{
		public Guid StorageId { get; }

		public GetProductsInStorageRequest(Guid storageId)
		{
			StorageId = storageId;
		}
	}
}
