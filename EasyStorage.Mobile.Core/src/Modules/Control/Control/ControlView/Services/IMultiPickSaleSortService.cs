/*
 * Declares sorting of multi-pick sales, given the id of the sale holding the last scanned product,
 * which may be null.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Mobile.Core.Models.Sale;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public interface IMultiPickSaleSortService
{
    List<SaleInControlMultiPickModel> Sort(List<SaleInControlMultiPickModel> sale, Guid? lastScannedProductSaleId);
}
