/*
 * Describes one sale in a multi-pick control: its id, its state, its control location and whether
 * dispatch with missing products is allowed. The constructor sets all of them.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using MvvmCross.ViewModels;
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

public class MultiPickSaleControlModel
{
    public MultiPickSaleControlModel(Guid saleId, SaleState saleStateId, ControlLocationModel location, bool allowDispatchWithMissingProducts)
    {
        SaleId = saleId;
        SaleStateId = saleStateId;
        ControlLocation = location;
        AllowDispatchWithMissingProducts = allowDispatchWithMissingProducts;
    }

    public Guid SaleId { get; set; }

    /// <summary>
    /// Get-only, so the state passed to the constructor cannot change afterwards, unlike the other
    /// properties.
    /// </summary>
    public SaleState SaleStateId { get; }

    public ControlLocationModel ControlLocation { get; set; }

    public bool AllowDispatchWithMissingProducts { get; set; }

    public class ControlLocationModel
    {
        public Guid? Id { get; set; }
    }
}
