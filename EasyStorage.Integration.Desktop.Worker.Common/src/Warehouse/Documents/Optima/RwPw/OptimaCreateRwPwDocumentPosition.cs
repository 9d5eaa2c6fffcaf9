/*
 * One Optima expense or income line with its own WarehouseSymbol. ToString formats Code, Barcode
 * and OptimaProductId, so "K1", "123" and 7 become "K1 (123) - 7".
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Optima.RwPw;

public class OptimaCreateRwPwDocumentPosition
{
    public Guid EsProductId { get; set; }
    public int OptimaProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string Barcode { get; set; }
    public string WarehouseSymbol { get; set; }

    public override string ToString()
    {
        return $"{Code} ({Barcode}) - {OptimaProductId}";
    }
}
