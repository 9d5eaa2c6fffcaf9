/*
 * Declares two computations over the same lists of sales and products. One chooses the best sale
 * to control a given product id and amount, and the other returns a list of sale control stats.
 */
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public interface IMultiPickSalesProductMatchService
{
    MultiPickControlSaleProductMatchedModel GetBestSaleForProductToControl(List<MultiPickSaleControlModel> sales, List<MultiPickSaleProductModel> products, Guid productId, int amount);
    List<SaleControlStatsModel> GetSaleStats(List<MultiPickSaleControlModel> sales, List<MultiPickSaleProductModel> products);
}
