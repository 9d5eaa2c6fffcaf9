/*
 * Declares how sale product stats are presented. One call returns nothing, so it works on the
 * items of the given list, and the other returns the list sorted. Both can take into account the
 * last scanned product's sale and whether products are on a container.
 */
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public interface ISaleProductsPresentationService
{
    void SetProductsStatsColors(List<SaleProductStatViewModel> saleProductsStats, bool productsAreOnContainer = false, Guid? lastScannedProductSaleId = null);
    List<SaleProductStatViewModel> SortSaleProducts(List<SaleProductStatViewModel> saleProductsStats, Guid? lastScannedProductId, Guid? lastScannedProductSaleId, bool productsAreOnContainer = false);
}
