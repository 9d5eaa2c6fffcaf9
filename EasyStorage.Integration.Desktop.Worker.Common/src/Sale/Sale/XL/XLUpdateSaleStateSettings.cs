/*
 * Input for writing a sale's state back to an XL document, found by id plus reference type, with
 * EsSaleNumber, EsSaleState and three WMS labels. Unlike the Subiekt variant, it carries no
 * operator credentials.
 */
using EasyStorage.Common.Modules.Sale.Sale;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;

public class XLUpdateSaleStateSettings : IUpdateSaleStateSettings
{
    public string ConnectionString { get; set; }
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
    public string EsSaleNumber { get; set; }
    public SaleState EsSaleState { get; set; }
    public string WmsActionText { get; set; }
    public string WmsNumberText { get; set; }
    public string WmsStateText { get; set; }
}
