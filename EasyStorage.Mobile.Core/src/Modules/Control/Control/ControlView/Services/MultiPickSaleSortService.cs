/*
 * Orders the sales of a multi-order check by a chain of boolean keys. Each key only breaks ties
 * left by the earlier ones, and ascending keys put false before true. The last scanned sale leads;
 * with no id, every sale ties on that first key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Common.Modules.Sale;
using EasyStorage.Mobile.Core.Models.Sale;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public class MultiPickSaleSortService : IMultiPickSaleSortService
{
	public List<SaleInControlMultiPickModel> Sort(
		List<SaleInControlMultiPickModel> sale,
		Guid? lastScannedProductSaleId)
	{
		bool OrderByPartiallyPickedNotAllowedToDispach(SaleInControlMultiPickModel s) =>
			s.SaleStateId >= EasyStorage.Common.Modules.Sale.Sale.SaleState.PartiallyPicked || s.AllowDispatchWithMissingProducts;

		bool OrderByCancelled(SaleInControlMultiPickModel s) =>
			s.SaleStateId != EasyStorage.Common.Modules.Sale.Sale.SaleState.CancelledSale;

		return sale
			.OrderByDescending(s => !lastScannedProductSaleId.HasValue || s.Id == lastScannedProductSaleId)
			.ThenBy(OrderByCancelled)
			.ThenByDescending(OrderByPartiallyPickedNotAllowedToDispach)
			.ThenBy(s => s.IsFinished)
			.ThenBy(s => !s.IsControlStarted)
			.ToList();
	}
}
