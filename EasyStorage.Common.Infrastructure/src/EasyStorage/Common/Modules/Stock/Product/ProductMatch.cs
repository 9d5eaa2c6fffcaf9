/*
 * Two string constants naming the Barcode and Code product match fields.
 */
namespace EasyStorage.Common.Modules.Stock.Product;

public class ProductMatch
{
    public const string ProductMatchBarcode = "Barcode";
    public const string ProductMatchCode = "Code";
}
