/*
 * Values for a PcMarket purchase state update: a connection string, the purchase document id, and
 * the EsPurchaseNumber and EsPurchaseState values.
 */
using EasyStorage.Common.Modules.Purchase.Purchase;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.PcMarket;

public class PcMarketUpdatePurchaseStateSettings
{
    public string ConnectionString { get; set; }
    public int PurchaseDocumentId { get; set; }
    public string EsPurchaseNumber { get; set; }
    public PurchaseState EsPurchaseState { get; set; }
}
