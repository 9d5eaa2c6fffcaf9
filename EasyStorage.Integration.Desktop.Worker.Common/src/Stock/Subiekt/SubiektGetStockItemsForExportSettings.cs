/*
 * Paging settings for a Subiekt stock export, with a products group and a product-sets group. Each
 * group holds an export flag, a last-imported id (0 by default) and a nullable exact id. The
 * remaining strings name own fields for a product comment, set-as-product marking and the three
 * dimensions, and the default size measurement unit id is nullable.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;

public class SubiektGetStockItemsForExportSettings : IGetStockItemsForExportSettings
{
    public string ConnectionString { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public int LastImportedProductId { get; set; }
    public int? ExactProductId { get; set; }
    public bool ExportProducts { get; set; }
    public int LastImportedProductSetId { get; set; }
    public int? ExactProductSetId { get; set; }
    public bool ExportProductsSets { get; set; }
    public string ProductCommentOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldValue { get; set; }
    public string WmsProductWidthOwnFieldName { get; set; }
    public string WmsProductHeightOwnFieldName { get; set; }
    public string WmsProductDepthOwnFieldName { get; set; }
    public int? ProductImportDefaultSizeMeasurementUnitId { get; set; }
}
