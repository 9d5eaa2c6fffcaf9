/*
 * Settings for exporting one Subiekt stock entry by StockItemId and StockType. The strings name
 * own fields for a product comment, set-as-product marking, and width, height and depth.
 * ProductImportDefaultSizeMeasurementUnitId is nullable, so leaving it unset gives null rather
 * than 0.
 */
using EasyStorage.Integration.Common.Modules.Stock.Shared;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;

public class SubiektGetStockItemForExportSettings : IGetStockItemForExportSettings
{
    public string ConnectionString { get; set; }
    public int StockItemId { get; set; }
    public StockImportEntityTypeEnum StockType { get; set; }
    public string ProductCommentOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldValue { get; set; }
    public string WmsProductWidthOwnFieldName { get; set; }
    public string WmsProductHeightOwnFieldName { get; set; }
    public string WmsProductDepthOwnFieldName { get; set; }
    public int? ProductImportDefaultSizeMeasurementUnitId { get; set; }
}
