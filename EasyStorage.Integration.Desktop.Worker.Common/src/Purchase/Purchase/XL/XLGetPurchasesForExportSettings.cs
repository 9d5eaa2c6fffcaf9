/*
 * Values for an XL purchase export: a connection string, two Wms texts, four flags that choose
 * whether Pz, PzKor, MM and Pm documents carrying the send-to-WMS flag come in as purchases, a
 * MaxResults limit, and an attribute name with its value.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;

public class XLGetPurchasesForExportSettings
{
    public string ConnectionString { get; set; }
    public string WmsActionText { get; set; }
    public string SendToWmsText { get; set; }
    public bool ImportPzWithSendToWmsFlagAsPurchase { get; set; }
    public bool ImportPzKorWithSendToWmsFlagAsPurchase { get; set; }
    public bool ImportMMWithSendToWmsFlagAsPurchase { get; set; }
    public bool ImportPmWithSendToWmsFlagAsPurchase { get; set; }
    public int MaxResults { get; set; }
    public string WmsProductSetAsProductAttributeName { get; set; }
    public string WmsProductSetAsProductAttributeValue { get; set; }
}
