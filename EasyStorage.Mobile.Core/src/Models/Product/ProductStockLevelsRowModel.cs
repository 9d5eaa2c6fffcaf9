/*
 * Carries one warehouse's stock figures for a product, split into missing allocation, transfer
 * zone and storage zone quantities, plus the row's text color.
 */
using System.Drawing;

namespace EasyStorage.Mobile.Core.Models.Product;

public class ProductStockLevelsRowModel
{
    public string WarehouseName { get; set; }
    public int MissingAllocationQuantity { get; set; }
    public int TransferZonesQuantity { get; set; }
    public int StorageZonesQuantity { get; set; }
    public Color TextColor { get; set; }
}
