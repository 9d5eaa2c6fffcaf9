/*
 * Requests the min/max inventory configuration for a product and a storage, either of which may be
 * null. The response holds inventory at two default locations plus a list of entries. Each entry
 * gives a tag name, a warehouse short name and the current quantity with its min and max bounds.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductInventoryMinMaxConfigurationDetailsView
{
    public class GetInventoryMinMaxConfigurationDetailsRequest : EasyStorageApiRequest<GetInventoryMinMaxConfigurationDetailsResponse>
    {
        public Guid? ProductId { get; }
        public Guid? StorageId { get; }

        public GetInventoryMinMaxConfigurationDetailsRequest(Guid? productId, Guid? storageId)
        {
            ProductId = productId;
            StorageId = storageId;
        }
    }

    public class GetInventoryMinMaxConfigurationDetailsResponse
    {
        public class DefaultLocationInventoryModel
        {
            public string Barcode { get; set; }
            public int InventoryQuantity { get; set; }
        }

        public class InventoryModel
        {
            public string TagName { get; set; }
            public string WarehouseShortName { get; set; }
            public int InventoryQuantity { get; set; }
            public int MinQuantity { get; set; }
            public int MaxQuantity { get; set; }
        }

        /// <summary>
        /// Two separate snapshots share one shape, each a barcode with a quantity. One is for the
        /// default storage location and the other for the default pick location, and either may be
        /// null in the response.
        /// </summary>
        public DefaultLocationInventoryModel InventoryForDefaultLocationStorage { get; set; }
        public DefaultLocationInventoryModel InventoryForDefaultLocationPick { get; set; }
        public List<InventoryModel> InventoryMinMaxConfiguration { get; set; }
    }
}
