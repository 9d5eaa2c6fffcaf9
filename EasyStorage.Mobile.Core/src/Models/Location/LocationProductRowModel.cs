/*
 * Row data for a product stored at a location, with stock and allocated quantities, its container
 * name and a flag for showing that name.
 */
namespace EasyStorage.Mobile.Core.Models.Location;

public class LocationProductRowModel
{
    public string ProductDescription { get; set; }
    public int Quantity { get; set; }
    public string ContainerName { get; set; }
    public bool IsContainerVisible { get; set; }
    public int QuantityAllocated { get; set; }
}
