/*
 * Paging settings for a Nexo stock export, split into two parallel groups for products and product
 * sets. Each group has its own export flag, last-imported id and optional exact id.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Nexo;

public class NexoGetStockItemsForExportSettings : IGetStockItemsForExportSettings
{
    public string ConnectionString { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public bool ExportProducts { get; set; }
    /// <summary>
    /// This id is not nullable, unlike ExactProductId, so when it is left unset it reads as 0.
    /// </summary>
    public int LastImportedProductId { get; set; }
    public int? ExactProductId { get; set; }
    public bool ExportProductsSets { get; set; }
    public int LastImportedProductSetId { get; set; }
    public int? ExactProductSetId { get; set; }

    public string WmsProductSetAsProductOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldValue { get; set; }
}
