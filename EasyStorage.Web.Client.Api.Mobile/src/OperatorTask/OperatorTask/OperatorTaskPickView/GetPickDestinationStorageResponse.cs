/*
 * Details of a storage resolved as a pick destination: identity and barcodes, lock state, owner,
 * zone and warehouse data, plus two flags about its zone and its contents.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetPickDestinationStorageResponse
    {
        public Guid Id { get; set; }

        public StorageType StorageTypeId { get; set; }

        public string Barcode { get; set; }

        public string LocationBarcode { get; set; }

        public bool IsLocked { get; set; }

        public Guid OwnerId { get; set; }

        public string OwnerReference { get; set; }

        /// <summary>
        /// The zone enums are nullable, but ZoneId below is a non-nullable int that defaults to 0
        /// when unset.
        /// </summary>
        public StorageTypeInZone? ZoneStorageTypeInZoneId { get; set; }

        public ZoneType? ZoneTypeId { get; set; }

        public string WarehouseName { get; set; }

        public string WarehouseShortName { get; set; }

        public Guid WarehouseId { get; set; }

        public int ZoneId { get; set; }
        
        public bool NotInReceiveZone { get; set; }   
        
        public bool StorageIsNotEmpty { get; set; }
    }
}
