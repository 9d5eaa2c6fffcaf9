/*
 * Carries a product id and a source storage id as a request whose declared response type holds one
 * integer Amount. Both ids are fixed at construction and read-only afterwards.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView
{
    public class GetProductAmountOnStorageRequest : EasyStorageApiRequest<GetProductAmountOnStorageResponse>
    {
        public Guid ProductId { get; }
        public Guid SourceStorageId { get; }

        public GetProductAmountOnStorageRequest(Guid productId, Guid sourceStorageId)
        {
            ProductId = productId;
            SourceStorageId = sourceStorageId;
        }
    }

    public class GetProductAmountOnStorageResponse
    {
        public int Amount { get; set; }
    }
}
