/*
 * Turns order statistics into autocomplete entries. Each product first gets one entry per extra
 * barcode, carrying that barcode's own pack quantity, and then one entry for its main barcode. The
 * main entry's quantity comes from the barcode list when it has a matching entry; otherwise it
 * stays 1.
 */
using System.Collections.Generic;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public class ControlProductsCacheBuilderService
{
	public List<ProductAutocompleteItemModel> BuildFromStats(MvvmCross.ViewModels.MvxObservableCollection<SaleProductStatViewModel> stats)
	{
		var items = new List<ProductAutocompleteItemModel>();

		if (stats == null)
			return items;

		foreach (var p in stats)
		{
			var q = 1;

			if (p.ProductBarcodes != null)
			{
				// If several list entries match the main barcode, the first one's quantity is
				// used.
				var matchedPb = System.Linq.Enumerable.FirstOrDefault(
					p.ProductBarcodes,
					pb => string.Equals(pb.Barcode, p.ProductBarcode, System.StringComparison.OrdinalIgnoreCase));

				if (matchedPb != null)
					q = matchedPb.Quantity;

				foreach (var pb in p.ProductBarcodes)
				{
					// Skipped so the main barcode gets only the single entry added below. Matching
					// ignores case, so a case variant of the main barcode is skipped too.
					if (string.Equals(pb.Barcode, p.ProductBarcode, System.StringComparison.OrdinalIgnoreCase))
						continue;

					items.Add(new ProductAutocompleteItemModel
					{
						Code = p.ProductCode,
						Barcode = pb.Barcode,
						DisplayName = p.ProductDisplayName,
						Id = p.ProductId,
						Quantity = pb.Quantity
					});
				}
			}

			items.Add(new ProductAutocompleteItemModel
			{
				Code = p.ProductCode,
				Barcode = p.ProductBarcode,
				DisplayName = p.ProductDisplayName,
				Id = p.ProductId,
				Quantity = q
			});
		}

		return items;
	}
}
