/*
 * Extra barcode for a product with an optional quantity; the barcode is trimmed, and a null
 * barcode stays null.
 */
namespace EasyStorage.Integration.Common.Modules.Stock.Product
{
    public class ProductAdditionalBarcodeImport : IProductAdditionalBarcodeImport
    {
        public string Barcode { get; }
        public int? Quantity { get; }

        public ProductAdditionalBarcodeImport(
            string barcode,
            int? quantity
        )
        {
            Barcode = barcode?.Trim();
            Quantity = quantity;
        }
    }
}
