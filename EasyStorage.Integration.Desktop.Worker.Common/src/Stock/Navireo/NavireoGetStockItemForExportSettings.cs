/*
 * Settings for exporting one Navireo stock item, chosen by ProductId, through the given connection
 * string.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Navireo;

public class NavireoGetStockItemForExportSettings : IGetStockItemForExportSettings
{
    public string ConnectionString { get; set; }
    public int ProductId { get; set; }
}
