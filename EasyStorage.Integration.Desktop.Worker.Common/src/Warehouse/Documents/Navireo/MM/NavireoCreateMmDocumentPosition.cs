/*
 * One Navireo MM line. ToString joins Code, Barcode and ProductId, so Code "K1", Barcode "123" and
 * ProductId 7 give "K1 (123) - 7", and a null string prints as empty.
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.MM;

public class NavireoCreateMMDocumentPosition
{
    public int ProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string Barcode { get; set; }
    public Guid EsProductId { get; set; }

    public override string ToString()
    {
        return $"{Code} ({Barcode}) - {ProductId}";
    }
}
