/*
 * A product row on a dispatched container that adds product identifiers and picked and controlled
 * quantities to the control row model. ControlledAndToControlQuantity renders, for example, 3
 * controlled of 5 picked as "3/5".
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

public class SaleProductOnDispatchedContainer : ControlSaleItemRowModel
{
    public Guid ProductId { get; set; }
    public string ProductCode { get; set; }
    public string ProductBarcode { get; set; }

    public int SaleProductId { get; set; }

    public int QuantityPicked { get; set; }
    public int QuantityControlled { get; set; }
    public string ControlledAndToControlQuantity => $"{QuantityControlled}/{QuantityPicked}";

    public bool IsNotFromSale { get; set; }

    public System.Drawing.Color QuantityTextColor { get; set; } = System.Drawing.Color.White;

    public SaleProductOnDispatchedContainer()
    {
        // Marks every instance as a product row for the list.
        this.IsProductItem = true;
    }
}
