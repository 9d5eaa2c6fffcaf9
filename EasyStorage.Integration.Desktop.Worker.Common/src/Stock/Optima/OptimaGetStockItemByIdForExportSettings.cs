/*
 * Settings for exporting one Optima stock entry by StockId and StockType. Set-as-product marking
 * here uses an attribute name and value pair, where the Nexo and Subiekt counterparts use own
 * fields.
 */
using EasyStorage.Integration.Common.Modules.Stock.Shared;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Optima;

public class OptimaGetStockItemByIdForExportSettings : IGetStockItemForExportSettings
{
    public string ConnectionString { get; set; }
    public int StockId { get; set; }
    public StockImportEntityTypeEnum StockType { get; set; }
    public string WmsProductSetAsProductAttributeName { get; set; }
    public string WmsProductSetAsProductAttributeValue { get; set; }
}
