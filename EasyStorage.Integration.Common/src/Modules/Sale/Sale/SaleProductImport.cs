/*
 * Immutable sale line that identifies a stock item by reference, barcode, code or catalog
 * reference, and carries a quantity. The constructor is the only writer. It trims every text
 * value, so null stays null, but whitespace-only input becomes an empty string rather than null.
 * Quantity is stored without any range check.
 */
using EasyStorage.Integration.Common.Modules.Document.Import;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public class SaleProductImport
        : ISaleStockItemImport, IDocumentImportStockItem, IDocumentImportProduct
    {
        public string? Reference { get; }
        public string? Barcode { get; }
        public string? Code { get; }
        public string? Name { get; }
        public int Quantity { get; }
        public string? StockItemCatalogReference { get; }


        public SaleProductImport(
            string? reference,
            string? barcode,
            string? code,
            int quantity,
            string? name = null,
            string? stockItemCatalogReference = null
        )
        {
            Reference = reference?.Trim();
            Barcode = barcode?.Trim();
            Code = code?.Trim();
            Quantity = quantity;
            Name = name?.Trim();
            StockItemCatalogReference = stockItemCatalogReference?.Trim();
        }
    }
}
