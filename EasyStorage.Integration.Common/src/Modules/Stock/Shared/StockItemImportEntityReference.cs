/*
 * Immutable set of identifiers for a stock item: reference, barcode, code and an optional catalog
 * reference. Values are stored exactly as passed, without trimming, and any of them may be null.
 */
using EasyStorage.Integration.Common.Shared.Consts;

namespace EasyStorage.Integration.Common.Modules.Stock.Shared
{
    public class StockItemImportEntityReference
    {
        public string? StockItemCatalogReference { get; }
        public string? Reference { get; }
        public string? Barcode { get; }
        public string? Code { get; }

        public StockItemImportEntityReference(
            string? reference,
            string? barcode,
            string? code,
            string? stockItemCatalogReference = null
        )
        {
            Reference = reference;
            Barcode = barcode;
            Code = code;
            StockItemCatalogReference = stockItemCatalogReference;
        }
    }
}
