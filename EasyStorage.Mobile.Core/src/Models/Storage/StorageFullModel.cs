/*
 * Describes a storage with its type, owner, zone and warehouse details. It uses IsLocation to
 * decide whether the storage's Id is exposed as a location id or as a container id.
 */
using System;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;

namespace EasyStorage.Mobile.Core.Models.Storage;

public class StorageFullModel
{
    public Guid Id { get; set; }
    public StorageType StorageTypeId { get; set; }
    public string Barcode { get; set; }
    public string LocationBarcode { get; set; }
    public bool IsLocked { get; set; }
    public Guid OwnerId { get; set; }
    public string OwnerReference { get; set; }
    /// <summary>
    /// Id becomes a location id only when IsLocation is true. When IsLocation is false or null,
    /// ContainerId gets the Id instead.
    /// </summary>
    public Guid? LocationId => IsLocation == true ? Id : null;
    public Guid? ContainerId => IsLocation == true ? null : Id;
    public StorageTypeInZone? ZoneStorageTypeInZoneId { get; set; }
    public ZoneType? ZoneTypeId { get; set; }
    public string WarehouseName { get; set; }
    public string WarehouseShortName { get; set; }
    public Guid WarehouseId { get; set; }
    public bool? IsLocation { get; set; }
    public int ZoneId { get; set; }

    public string FormatStorageName()
    {
        // Example: barcode B1 at location L7 gives "B1 (L7)". With no location barcode the result
        // is just B1, or an empty string when Barcode is null.
        return !string.IsNullOrEmpty(LocationBarcode)
            ? $"{Barcode} ({LocationBarcode})"
            : Barcode ?? "";
    }
}
