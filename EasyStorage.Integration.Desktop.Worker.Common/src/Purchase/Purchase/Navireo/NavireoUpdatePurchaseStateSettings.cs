/*
 * Values that WorkerCommandService deserializes for the Navireo UpdatePurchaseState command: the
 * document's id and reference type, EsPurchaseNumber and EsPurchaseState, an operator login and
 * password, and the three Wms texts WmsActionText, WmsNumberText and WmsStateText.
 */
using EasyStorage.Common.Modules.Purchase.Purchase;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;

public class NavireoUpdatePurchaseStateSettings
{
    public string ConnectionString { get; set; }
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
    public string EsPurchaseNumber { get; set; }
    public PurchaseState EsPurchaseState { get; set; }
    public string OperatorLogin { get; set; }
    public string OperatorPassword { get; set; }
    public string WmsActionText { get; set; }
    public string WmsNumberText { get; set; }
    public string WmsStateText { get; set; }
}
