/*
 * Values for an XL purchase state update: the document's id and reference type, EsPurchaseNumber
 * and EsPurchaseState, three Wms texts, and a SetPmDocumentReconciliationDate flag with a
 * reconciliation date in UTC that stays null unless it is set.
 */
using System;
using EasyStorage.Common.Modules.Purchase.Purchase;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;

public class XLUpdatePurchaseStateSettings
{
    public string ConnectionString { get; set; }
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
    public string EsPurchaseNumber { get; set; }
    public PurchaseState EsPurchaseState { get; set; }
    public string WmsActionText { get; set; }
    public string WmsNumberText { get; set; }
    public string WmsStateText { get; set; }
    public bool SetPmDocumentReconciliationDate { get; set; }
    public DateTime? PurchaseReconciliationDateUtc { get; set; }
}
