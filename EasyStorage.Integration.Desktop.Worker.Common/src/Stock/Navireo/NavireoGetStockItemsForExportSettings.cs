/*
 * Paging settings for a Navireo stock export. Both id filters are nullable, so either can be left
 * unset as null, which is different from id 0.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Navireo;

public class NavireoGetStockItemsForExportSettings : IGetStockItemsForExportSettings
{
    public string ConnectionString { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public int? LastImportedProductId { get; set; }
    public int? ExactProductId { get; set; }
}
