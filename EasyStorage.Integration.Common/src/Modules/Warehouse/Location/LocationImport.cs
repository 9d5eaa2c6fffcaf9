/*
 * Settable description of a warehouse location: reference, name, warehouse id, zone and type ids,
 * and its inventory imports. Inventory has no default, so it is null until assigned.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Integration.Common.Modules.Inventory.Inventory;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Warehouse.Location
{
    public class LocationImport : ILocationImport
    {
        public string Reference { get; set; }
        public string Name { get; set; }
        public Guid WarehouseId { get; set; }
        public int ZoneId { get; set; }
        public int LocationTypeId { get; set; }
        public IList<IInventoryImport> Inventory { get; set; }

        public LocationImport() { }
    }
}
