/*
 * Requests the products on one location, whose id is the only input and is fixed at construction.
 * It returns rows of storage barcode, product code and quantity.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class GetProductsOnStorageRequest : EasyStorageApiRequest<GetProductsOnStorageResponse>
    {
        public Guid LocationId { get; }

        public GetProductsOnStorageRequest(Guid locationId)
        {
            LocationId = locationId;
        }
    }

    public class GetProductsOnStorageResponse
    {
        public List<ProductOnLocation> Products { get; set; }

        public class ProductOnLocation
        {
            public string StorageBarcode { get; set; }
            public int Quantity { get; set; }
            public string Code { get; set; }
        }
    }
}
