/*
 * Sends a product quantity for one stocktake together with a StocktakeProductQuantityMode value.
 * All four inputs are fixed at construction, and the response reports only a Success flag.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class HandleProductRequest : EasyStorageApiRequest<HandleProductResponse>
    {
        public Guid StocktakeId { get; }
        public Guid ProductId { get; }
        public int Quantity { get; }
        public StocktakeProductQuantityMode StocktakeProductQuantityMode { get; }

        public HandleProductRequest(Guid stocktakeId, Guid productId, int quantity, StocktakeProductQuantityMode stocktakeProductQuantityMode)
        {
            StocktakeId = stocktakeId;
            ProductId = productId;
            Quantity = quantity;
            StocktakeProductQuantityMode = stocktakeProductQuantityMode;
        }
    }

    public class HandleProductResponse
    {
        public bool Success { get; set; }
    }
}
