/*
 * Keys that name each label part. ProductName's key is the string "Name", which matches the map
 * built in ProductDisplay.
 */
namespace EasyStorage.Common.Modules.Stock.Product;

public class ProductDisplayPartNames
{
    public const string OwnerReference = "OwnerReference";
    public const string Barcode = "Barcode";
    public const string Code = "Code";
    public const string ProductName = "Name";
    public const string Reference = "Reference";
    public const string MeasurementUnit = "MeasurementUnit";
}
