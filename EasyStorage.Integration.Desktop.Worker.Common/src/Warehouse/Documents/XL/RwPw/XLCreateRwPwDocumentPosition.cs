/*
 * One XL expense or income line with its own WarehouseSymbol. ToString yields "K1 (123) - 7" from
 * Code, Barcode and XLProductId, and prints any null string as empty.
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.RwPw;

public class XLCreateRwPwDocumentPosition
{
    public Guid EsProductId { get; set; }
    public int XLProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string Barcode { get; set; }
    public string WarehouseSymbol { get; set; }

    public override string ToString()
    {
        return $"{Code} ({Barcode}) - {XLProductId}";
    }
}
