/*
 * Declares showing a product details dialog for a product id. It uses the passed aggregated base
 * services and can optionally open on the info tab.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;

public interface IShowProductDetailsDialogViewService
{
    Task Show(Guid productId, IBaseClassAggregatedService baseClassAggregatedService, bool defaultToProductDetailsInfoTab = false);
}
