/*
 * Values for the Navireo UpdateSaleState command: the sale document id, EsSaleNumber and
 * EsSaleState, an operator login and password, and the three Wms texts WmsActionText,
 * WmsNumberText and WmsStateText.
 */
using EasyStorage.Common.Modules.Sale.Sale;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Navireo;

public class NavireoUpdateSaleStateSettings : IUpdateSaleStateSettings
{
    public string ConnectionString { get; set; }
    public int SaleDocumentId { get; set; }
    public string EsSaleNumber { get; set; }
    public SaleState EsSaleState { get; set; }
    public string OperatorLogin { get; set; }
    public string OperatorPassword { get; set; }
    public string WmsActionText { get; set; }
    public string WmsNumberText { get; set; }
    public string WmsStateText { get; set; }
}
