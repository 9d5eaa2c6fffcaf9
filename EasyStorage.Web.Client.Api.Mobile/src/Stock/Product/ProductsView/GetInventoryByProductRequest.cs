/*
 * Asks for the inventory of one product by id. It receives a list of rows, each giving a location
 * barcode, a container barcode, the quantity held and the quantity allocated.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView
{
    public class GetInventoryByProductRequest : EasyStorageApiRequest<GetInventoryByProductResponse>
    {
        public Guid ProductId { get; }

        public GetInventoryByProductRequest(Guid productId)
        {
            ProductId = productId;
        }
    }

    public class GetInventoryByProductResponse
    {
        public List<ProductInventory> Inventory { get; set; }

        public class ProductInventory
        {
            public string LocationBarcode { get; set; }
            public string ContainerBarcode { get; set; }
            public int Quantity { get; set; }
            public int QuantityAllocated { get; set; }
        }
    }
}
