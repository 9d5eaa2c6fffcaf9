/*
 * Inherits every XLSettings value needed to log in to the XL API and adds the document's id and
 * reference type.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;

public class XLProcessReconciledPurchaseSettings : XLSettings
{
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
}
