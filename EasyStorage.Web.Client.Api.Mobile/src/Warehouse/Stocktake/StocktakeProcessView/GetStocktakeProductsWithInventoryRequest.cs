/*
 * Requests the products of a storage together with their inventory, where the stocktake id may be
 * null. Each row carries the product's id, code, barcode and display name. It also holds two
 * separate counts, Quantity and QuantityOnStocktakeProduct.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class GetStocktakeProductsWithInventoryRequest : EasyStorageApiRequest<GetStocktakeProductsWithInventoryResponse>
    {
        public Guid? StocktakeId { get; }
        public Guid StorageId { get; }

        public GetStocktakeProductsWithInventoryRequest(Guid? stocktakeId, Guid storageId)
        {
            StocktakeId = stocktakeId;
            StorageId = storageId;
        }
    }

    public class GetStocktakeProductsWithInventoryResponse
    {
        public List<StocktakeProduct> Products { get; set; }

        public class StocktakeProduct
        {
            public int Quantity { get; set; }
            public string Barcode { get; set; }
            public string Code { get; set; }
            public Guid Id { get; set; }
            public string DisplayName { get; set; }
            public int QuantityOnStocktakeProduct { get; set; }
        }
    }
}
