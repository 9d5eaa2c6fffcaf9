/*
 * Settings for exporting one PcMarket stock item by ProductId, with a list of product group names
 * to ignore; that list is null until assigned.
 */
using System.Collections.Generic;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.PcMarket;

public class PcMarketGetStockItemForExportSettings : IGetStockItemForExportSettings
{
    public string ConnectionString { get; set; }
    public int ProductId { get; set; }
    public List<string> ImportProductsGroupsToIgnore { get; set; }
}
