/*
 * Settings for exporting a single Nexo stock entry by StockItemId together with a
 * StockImportEntityTypeEnum StockType, plus an own-field name and value pair for set-as-product
 * marking.
 */
using EasyStorage.Integration.Common.Modules.Stock.Shared;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Nexo;

public class NexoGetStockItemForExportSettings : IGetStockItemForExportSettings
{
    public string ConnectionString { get; set; }
    public int StockItemId { get; set; }
    public StockImportEntityTypeEnum StockType { get; set; }
    public string WmsProductSetAsProductOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldValue { get; set; }
}
