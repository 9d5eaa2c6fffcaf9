/*
 * Settings object for a PcMarket sales export: a connection string, a marker text, product group
 * names to skip, and a cap on results.
 */
using System.Collections.Generic;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.PcMarket;

public class PcMarketGetSalesForExportSettings : IGetSalesForExportSettings
{
    public string ConnectionString { get; set; }
    public string SendToWmsText { get; set; }
    public List<string> ImportProductsGroupsToIgnore { get; set; }
    public int MaxResults { get; set; }
}
