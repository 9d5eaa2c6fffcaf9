/*
 * One product line of a verified XL sale, pairing a Guid EsProductId with the integer XL product
 * id, quantity, code and display name.
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;

public class XLVerifiedSaleProduct
{
    public Guid EsProductId { get; set; }
    public int XLProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string ProductDisplayName { get; set; }
}
