/*
 * Requests free location counts without any input, so the constructor takes no arguments and the
 * request carries no data. Each returned FreeLocationCountsModel pairs a free location count with
 * a warehouse, an owner and a location type. Each model also carries the type's name, width,
 * height, depth and size symbol.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class GetFreeLocationCountsRequest : EasyStorageApiRequest<GetFreeLocationCountsResponse>
    {
        public GetFreeLocationCountsRequest()
        {
        }
    }

    public class GetFreeLocationCountsResponse
    {
        public List<FreeLocationCountsModel> FreeLocationCounts { get; set; }
    }

    public class FreeLocationCountsModel
    {
        public Guid WarehouseId { get; set; }
        public string WarehouseName { get; set; }
        public Guid OwnerId { get; set; }
        public string OwnerName { get; set; }
        public int LocationTypeId { get; set; }
        public int FreeLocationCount { get; set; }
        public string LocationTypeName { get; set; }
        public decimal LocationTypeWidth { get; set; }
        public decimal LocationTypeHeight { get; set; }
        public decimal LocationTypeDepth { get; set; }
        public string LocationTypeSizeSymbol { get; set; }
    }
}
