/*
 * One shared read-only collection, built once, of the picking zone types: Pick, Storage and
 * Crossdocking.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EasyStorage.Common.Modules.Warehouse.Zone;

public class ZoneConsts
{
    public static IReadOnlyCollection<ZoneType> PickingZoneTypes { get; } = new ReadOnlyCollection<ZoneType>(new List<ZoneType>
    {
        ZoneType.Pick, ZoneType.Storage, ZoneType.Crossdocking
    });
}
