/*
 * Tracks the ordered, picked and controlled quantities of one product within one sale.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class MultiPickSaleProductModel
{
    public MultiPickSaleProductModel(Guid productId, Guid saleId, int ordered, int picked, int controlled)
    {
        ProductId = productId;
        SaleId = saleId;
        QuantityOrdered = ordered;
        QuantityPicked = picked;
        QuantityControlled = controlled;
    }

    public Guid ProductId { get; set; }

    public Guid SaleId { get; set; }

    public int QuantityOrdered { get; set; }

    public int QuantityPicked { get; set; }

    public int QuantityControlled { get; set; }

    /// <summary>
    /// Needs exact equality: 5 controlled of 5 ordered is finished, but 6 of 5 is not. The picked
    /// quantity plays no part.
    /// </summary>
    public bool IsFinished => QuantityControlled == QuantityOrdered;
}
