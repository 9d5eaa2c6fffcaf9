/*
 * Values for the Navireo GetSalesForExport command; when all four Export flags are false,
 * SaleExportService skips the query and returns an empty list.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;

public class NavireoGetSalesForExportSettings : IGetSalesForExportSettings
{
    public string ConnectionString { get; set; }
    public bool ExportMm { get; set; }
    public bool ExportWz { get; set; }
    public bool ExportZk { get; set; }
    public bool ExportRw { get; set; }
    public string WmsActionText { get; set; }
    public string SendToWmsText { get; set; }
    public int MaxResults { get; set; }
}
