/*
 * Request for the products in a storage, bound by namespace to this view's
 * GetProductsInStorageResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView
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
