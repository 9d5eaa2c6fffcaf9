/*
 * Read-only contract for a document line: its identifiers (reference, barcode, code and catalog
 * reference) and an integer quantity.
 */
namespace EasyStorage.Integration.Common.Modules.Document.Import
{
    public interface IDocumentImportStockItem
    {
        string Reference { get; }
        string Barcode { get; }
        string Code { get; }
        int Quantity { get; }
        string StockItemCatalogReference { get; }
    }
}
