/*
 * Mutable settings bag for a Subiekt sales export. It holds a connection string, four independent
 * flags choosing which document kinds are exported (all false by default), WMS marker texts, an
 * own-field name and value pair for set-as-product marking, and a result cap.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;

public class SubiektGetSalesForExportSettings : IGetSalesForExportSettings
{
    public string ConnectionString { get; set; }
    public bool ExportMm { get; set; }
    public bool ExportWz { get; set; }
    public bool ExportZk { get; set; }
    public bool ExportRw { get; set; }
    public string WmsActionText { get; set; }
    public string SendToWmsText { get; set; }
    public string WmsProductSetAsProductOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldValue { get; set; }
    public int MaxResults { get; set; }
}
