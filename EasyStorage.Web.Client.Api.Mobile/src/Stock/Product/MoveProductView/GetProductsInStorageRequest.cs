/*
 * Request carrying a single storage id, fixed at construction and typed through the generic base
 * to return GetProductsInStorageResponse.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView
{
    public class GetProductsInStorageRequest : EasyStorageApiRequest<GetProductsInStorageResponse>
    {
        public Guid StorageId { get; }

        public GetProductsInStorageRequest(Guid storageId)
        {
            StorageId = storageId;
        }
    }
}
