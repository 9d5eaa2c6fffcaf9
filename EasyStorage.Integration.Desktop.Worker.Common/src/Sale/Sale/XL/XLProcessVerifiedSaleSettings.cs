/*
 * Extends the shared XLSettings with what processing one verified XL sale needs: the document id
 * and reference type, a flag for keeping the Zs target document in buffer, a warehouse symbol, and
 * the sale's product lines.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;

public class XLProcessVerifiedSaleSettings : XLSettings, IProcessVerifiedSaleSettings
{
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
    public bool KeepZsTargetDocumentInBuffer { get; set; }
    public string WarehouseSymbol { get; set; }
    public List<XLVerifiedSaleProduct> SaleProducts { get; set; }
}
