/*
 * Pages through free locations for one warehouse, owner and location type, the same three keys
 * that label each free location count entry. Each returned location gives its barcode, zone name
 * and zone storage type name.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class GetFreeLocationsRequest : EasyStorageApiRequest<GetFreeLocationsResponse>
    {
        /// <summary>
        /// These properties have public setters, unlike most requests here, so a caller can still
        /// change them after construction.
        /// </summary>
        public Guid WarehouseId { get; set; }
        public Guid OwnerId { get; set; }
        public int LocationTypeId { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }

        public GetFreeLocationsRequest(Guid warehouseId, Guid ownerId, int locationTypeId, int skip, int take)
        {
            WarehouseId = warehouseId;
            OwnerId = ownerId;
            LocationTypeId = locationTypeId;
            Skip = skip;
            Take = take;
        }
    }

    public class GetFreeLocationsResponse
    {
        public List<FreeLocationsModel> Locations { get; set; }
    }

    public class FreeLocationsModel
    {
        public string Barcode { get; set; }
        public string ZoneName { get; set; }
        public string ZoneStorageTypeName { get; set; }
    }
}
