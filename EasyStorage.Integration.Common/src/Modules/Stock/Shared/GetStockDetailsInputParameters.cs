/*
 * Immutable request for the stock details of one item: the reference values that identify it,
 * paired with a StockImportEntityTypeEnum value.
 */
using EasyStorage.Integration.Common.Shared.Consts;

namespace EasyStorage.Integration.Common.Modules.Stock.Shared
{
    public class GetStockDetailsInputParameters
    {
        public StockItemImportEntityReference StockImportEntityReference { get; }
        public StockImportEntityTypeEnum StockImportEntityType { get; }

        public GetStockDetailsInputParameters(
            StockItemImportEntityReference stockImportEntityReference,
            StockImportEntityTypeEnum stockImportEntityType
        )
        {
            StockImportEntityReference = stockImportEntityReference;
            StockImportEntityType = stockImportEntityType;
        }
    }
}
