/*
 * Single product line of a purchase, validated on construction. A missing reference or a quantity
 * below 1 throws EasyStorageImportBaseException, and text fields are trimmed.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Common.Modules.Document.Import;

namespace EasyStorage.Integration.Common.Modules.Purchase.Purchase
{
    public class PurchaseProductImport : IPurchaseStockItemImport, IDocumentImportProduct
    {
        public string Reference { get; }
        public string Barcode { get; }
        public string Code { get; }
        public int Quantity { get; }
        public string StockItemCatalogReference { get; }
        
        public PurchaseProductImport(string reference, string barcode, string code, int quantity, string productCatalogReference = null)
        {
            if (string.IsNullOrWhiteSpace(reference))
            {
                throw new EasyStorageImportBaseException("Purchase stock item reference is required");
            }

            if (quantity < 1)
            {
                throw new EasyStorageImportBaseException($"Invalid purchase stock item quantity '{quantity}' for reference '{reference}'");
            }

            Reference = reference.Trim();
            // A blank barcode becomes null while a blank code stays an empty string: barcode "  "
            // gives null, and code "  " gives "". The catalog reference is optional and is trimmed
            // when given.
            Barcode = string.IsNullOrWhiteSpace(barcode?.Trim()) ? null : barcode.Trim();
            Code = code?.Trim();
            Quantity = quantity;
            StockItemCatalogReference = productCatalogReference?.Trim();
        }
    }
}
