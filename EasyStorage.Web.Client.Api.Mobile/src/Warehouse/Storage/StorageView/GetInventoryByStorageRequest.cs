/*
 * Requests the inventory on one location and returns rows. Each row combines a location barcode, a
 * container barcode, product name, barcode and code, and the quantities held and allocated.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class GetInventoryByStorageRequest : EasyStorageApiRequest<GetInventoryByStorageResponse>
    {
        public Guid LocationId { get; }

        public GetInventoryByStorageRequest(Guid locationId)
        {
            LocationId = locationId;
        }
    }

    public class GetInventoryByStorageResponse
    {
        public List<ProductInventory> Inventory { get; set; }

        public class ProductInventory
        {
            public string LocationBarcode { get; set; }
            public string ContainerBarcode { get; set; }
            public string ProductDisplayName { get; set; }
            public string ProductBarcode { get; set; }
            public string ProductCode { get; set; }
            public int Quantity { get; set; }
            public int QuantityAllocated { get; set; }

            /// <summary>
            /// Turns a null container barcode into an empty string, so a row with no container
            /// shows "" instead of null. A non-null barcode passes through unchanged.
            /// </summary>
            public string ContainerDisplayName => ContainerBarcode ?? "";
        }
    }
}
