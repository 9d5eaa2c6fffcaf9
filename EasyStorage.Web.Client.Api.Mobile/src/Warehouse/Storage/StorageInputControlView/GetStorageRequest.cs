/*
 * Resolves a storage from a code the user entered, together with a required storage code. It
 * returns one StorageModel describing the storage: type, barcode, lock state, owner, zone data,
 * warehouse and a location barcode.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageInputControlView
{
    public class GetStorageRequest : EasyStorageApiRequest<GetStorageResponse>
    {
        public string CodeProvidedByUser { get; }
        public string RequiredStorageCode { get; }

        public GetStorageRequest(string codeProvidedByUser, string requiredStorageCode)
        {
            CodeProvidedByUser = codeProvidedByUser;
            RequiredStorageCode = requiredStorageCode;
        }
    }

    public class GetStorageResponse
    {
        public StorageModel Storage { get; set; }
    }

    public class StorageModel
    {
        public Guid Id { get; set; }
        public StorageType StorageTypeId { get; set; }
        public string Barcode { get; set; }
        public bool IsLocked { get; set; }
        public Guid OwnerId { get; set; }
        public string OwnerReference { get; set; }
        /// <summary>
        /// Zone storage type, zone type and IsLocation are nullable, so a storage may come back
        /// without zone details. ZoneId is a plain int and stays 0 if never set.
        /// </summary>
        public StorageTypeInZone? ZoneStorageTypeInZoneId { get; set; }
        public ZoneType? ZoneTypeId { get; set; }
        public string WarehouseName { get; set; }
        public string WarehouseShortName { get; set; }
        public Guid WarehouseId { get; set; }
        public bool? IsLocation { get; set; }
        public int ZoneId { get; set; }
        public string LocationBarcode { get; set; }
    }
}
