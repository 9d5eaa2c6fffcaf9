/*
 * Values that WorkerCommandService deserializes for the Navireo GetPurchasesForExport command: a
 * connection string, two Wms texts, four Export flags for Pz, Pw, Mm and Zd documents, and a
 * MaxResults limit.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;

public class NavireoGetPurchasesForExportSettings
{
    public string ConnectionString { get; set; }
    public string WmsActionText { get; set; }
    public string SendToWmsText { get; set; }
    public bool ExportPzDocuments { get; set; }
    public bool ExportPwDocuments { get; set; }
    public bool ExportMmDocuments { get; set; }
    public bool ExportZdDocuments { get; set; }
    public int MaxResults { get; set; }
}
