/*
 * Paging settings for a PcMarket stock export. Both id filters are nullable, and the list of
 * product group names to ignore stays null unless a caller assigns it.
 */
using System.Collections.Generic;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.PcMarket;

public class PcMarketGetStockItemsForExportSettings : IGetStockItemsForExportSettings
{
    public string ConnectionString { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public int? LastImportedProductId { get; set; }
    public int? ExactProductId { get; set; }
    public List<string> ImportProductsGroupsToIgnore { get; set; }
}
