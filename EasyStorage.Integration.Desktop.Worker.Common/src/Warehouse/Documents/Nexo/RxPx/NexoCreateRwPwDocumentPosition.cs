/*
 * One Nexo expense or income line, carrying its own WarehouseSymbol beside the document-level
 * list. ToString shows Code, Barcode and NexoProductId, for example "K1 (123) - 7".
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Nexo.RxPx;

public class NexoCreateRwPwDocumentPosition
{
    public Guid EsProductId { get; set; }
    public int NexoProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string Barcode { get; set; }
    public string WarehouseSymbol { get; set; }

    public override string ToString()
    {
        return $"{Code} ({Barcode}) - {NexoProductId}";
    }
}
