/*
 * Settings for an XL sales export: a connection string, eight independent flags choosing which
 * document kinds are exported (each false unless set), WMS marker texts, a result cap, and an
 * attribute name and value pair for set-as-product marking.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;

public class XLGetSalesForExportSettings : IGetSalesForExportSettings
{
    public string ConnectionString { get; set; }
    public bool ExportWz { get; set; }
    public bool ExportFsWithoutWz { get; set; }
    public bool ExportZs { get; set; }
    public bool ExportMM { get; set; }
    public bool ExportWm { get; set; }
    public bool ExportZwm { get; set; }
    public bool ExportRls { get; set; }
    public bool ExportRw { get; set; }
    public string WmsActionText { get; set; }
    public string SendToWmsText { get; set; }
    public int MaxResults { get; set; }
    public string WmsProductSetAsProductAttributeName { get; set; }
    public string WmsProductSetAsProductAttributeValue { get; set; }
}
