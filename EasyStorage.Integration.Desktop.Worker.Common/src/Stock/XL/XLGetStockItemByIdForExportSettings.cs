/*
 * Settings for exporting one XL stock entry by StockItemId. Its type property is named
 * StockItemType rather than StockType, and set-as-product marking uses an attribute name and value
 * pair.
 */
using EasyStorage.Integration.Common.Modules.Stock.Shared;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.XL;

public class XLGetStockItemByIdForExportSettings : IGetStockItemForExportSettings
{
    public string ConnectionString { get; set; }
    public int StockItemId { get; set; }
    public StockImportEntityTypeEnum StockItemType { get; set; }
    public string WmsProductSetAsProductAttributeName { get; set; }
    public string WmsProductSetAsProductAttributeValue { get; set; }
}
