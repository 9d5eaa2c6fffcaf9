/*
 * Requests stock levels for one product by id and gets back a list of entries, each labelled by
 * warehouse name. Each entry splits the quantity into transfer-zone and storage-zone counts and
 * adds a count of missing allocation.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView
{
    public class GetProductStockLevelsRequest : EasyStorageApiRequest<GetProductStockLevelsResponse>
    {
        public Guid ProductId { get; }

        public GetProductStockLevelsRequest(Guid productId)
        {
            ProductId = productId;
        }
    }

    public class GetProductStockLevelsResponse
    {
        public class ProductStockLevelModel
        {
            public string WarehouseName { get; set; }
            public int MissingAllocationQuantity { get; set; }
            public int TransferZonesQuantity { get; set; }
            public int StorageZonesQuantity { get; set; }
        }

        public List<ProductStockLevelModel> StockLevels { get; set; }
    }
}
