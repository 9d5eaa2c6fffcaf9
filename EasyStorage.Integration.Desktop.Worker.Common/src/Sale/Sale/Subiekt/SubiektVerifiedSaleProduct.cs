/*
 * One product line of a verified Subiekt sale, pairing a Guid EsProductId with the integer Subiekt
 * product id, quantity, code and display name.
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;

public class SubiektVerifiedSaleProduct
{
    public Guid EsProductId { get; set; }
    public int SubiektProductId { get; set; }
    public int Quantity { get; set; }
    public string Code { get; set; }
    public string ProductDisplayName { get; set; }
}
