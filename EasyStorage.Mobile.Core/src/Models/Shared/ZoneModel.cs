/*
 * Describes a warehouse zone by its optional integer id and its name. It also records the zone
 * type and the type of storage kept in the zone.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;

namespace EasyStorage.Mobile.Core.Models.Shared;

public class ZoneModel
{
    public int? Id { get; set; }
    public string Name { get; set; }
    public ZoneType ZoneTypeId { get; set; }
    public StorageTypeInZone StorageTypeInZoneId { get; set; }
}
