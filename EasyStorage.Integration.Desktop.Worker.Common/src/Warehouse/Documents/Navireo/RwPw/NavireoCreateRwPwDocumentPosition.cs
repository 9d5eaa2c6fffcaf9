/*
 * One line of a Navireo RwPw document. ToString renders Code, Barcode in parentheses and
 * NavireoProductId, so "K1", "123" and 7 become "K1 (123) - 7".
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.RwPw;

public class NavireoCreateRwPwDocumentPosition
{
    public Guid EsProductId { get; set; }
    public int NavireoProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string Barcode { get; set; }

    public override string ToString()
    {
        return $"{Code} ({Barcode}) - {NavireoProductId}";
    }
}
