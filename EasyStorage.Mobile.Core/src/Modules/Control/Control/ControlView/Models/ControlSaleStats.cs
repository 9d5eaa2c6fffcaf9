/*
 * Scores a sale for control ordering. For example, 50% controlled with 4 product indexes and 10
 * products gives 500 + 25 + 1 = 526.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

public class ControlSaleStats
{
    public Guid SaleId { get; set; }
    public double ControlledPercentage { get; set; }
    public double ProductIndexesCount { get; set; }
    public double AllProductsCount { get; set; }

    public double Priority => 10 * ControlledPercentage + 100 / ProductIndexesCount + 10 / AllProductsCount;
}
