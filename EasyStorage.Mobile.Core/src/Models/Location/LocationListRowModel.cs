/*
 * Row data for a location list: id, barcode and whether the location is locked.
 */
namespace EasyStorage.Mobile.Core.Models.Location;

public class LocationListRowModel
{
    public Guid Id { get; set; }
    public string Barcode { get; set; }
    public bool IsLocked { get; set; }
}
