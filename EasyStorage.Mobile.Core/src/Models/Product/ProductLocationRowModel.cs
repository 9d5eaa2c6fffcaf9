/*
 * Carries one row of product location data: quantities, the location barcode, the container name,
 * and flags saying whether the location and container are shown.
 */
namespace EasyStorage.Mobile.Core.Models.Product;

public class ProductLocationRowModel
{
    public int Quantity { get; set; }
    public bool IsLocationVisible { get; set; }
    public string LocationBarcode { get; set; }
    public string ContainerName { get; set; }
    public bool IsContainerVisible { get; set; }
    public string ProductName { get; set; }
    public int QuantityAllocated { get; set; }
}
