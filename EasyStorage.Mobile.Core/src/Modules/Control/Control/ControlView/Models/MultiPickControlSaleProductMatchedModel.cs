/*
 * A plain data record that pairs a sale and its state with a product, an optional location and two
 * control-option flags. It has no behaviour.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class MultiPickControlSaleProductMatchedModel
{
    public Guid SaleId { get; set; }
    public SaleState SaleStateId { get; set; }
    public Guid ProductId { get; set; }
    public Guid? LocationId { get; set; }
    public bool IsSingleItemControl { get; set; }
    public bool AllowDispatchWithMissingProducts { get; set; }
}
