/*
 * Values for a Subiekt purchase export: a connection string, two Wms texts, a MaxResults limit,
 * four Export flags for Mm, Pz, Pw and Zd, and a field name with its value for
 * WmsProductSetAsProductOwn.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Subiekt;

public class SubiektGetPurchasesForExportSettings
{
    public string ConnectionString { get; set; }
    public string WmsActionText { get; set; }
    public string SendToWmsText { get; set; }
    public int MaxResults { get; set; }
    public bool ExportMm { get; set; }
    public bool ExportPz { get; set; }
    public bool ExportPw { get; set; }
    public bool ExportZd { get; set; }
    public string WmsProductSetAsProductOwnFieldName { get; set; }
    public string WmsProductSetAsProductOwnFieldValue { get; set; }
}
