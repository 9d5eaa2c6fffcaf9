/*
 * Location data added to the shared storage fields, with name, zone, owner and warehouse details.
 */
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Mobile.Core.Models.Storage;

namespace EasyStorage.Mobile.Core.Models.Location;

public class LocationModel : StorageBasicModel
{
    public string Name { get; set; }
    public ZoneModel Zone { get; set; }
    public Guid OwnerId { get; set; }
    public string WarehouseName { get; set; }
    public string WarehouseShortName { get; set; }
    public Guid WarehouseId { get; set; }

    /// <summary>
    /// Barcode followed by the name in parentheses, e.g. A-01 and Shelf give "A-01 (Shelf)".
    /// </summary>
    public string FormatStorageName() => $"{Barcode} ({Name})";
}
