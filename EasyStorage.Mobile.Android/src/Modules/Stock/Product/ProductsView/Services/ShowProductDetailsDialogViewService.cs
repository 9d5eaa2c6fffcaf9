/*
 * Shows the product details screen inside an OK dialog over the current top activity. It builds a
 * details view model, prepares it with the given product id, and attaches it to a new main details
 * fragment flagged for dialog use, optionally opening on the info tab. It then waits until the
 * dialog's shown task completes. If there is no top activity, nothing is shown and the method
 * returns at once.
 */
using System;
using System.Threading.Tasks;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Services;

public class ShowProductDetailsDialogViewService : IShowProductDetailsDialogViewService
{
    public async Task Show(Guid productId, IBaseClassAggregatedService baseClassAggregatedService, bool defaultToProductDetailsInfoTab = false)
    {
        var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();

        var presenter = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();

        var activity = presenter.Activity;

        if (activity != null)
        {
            var productsProductDetailsMainViewModel = new ProductsProductDetailsMainViewModel(baseClassAggregatedService);

            // Prepare is called by hand because this view model is built here rather than through
            // navigation.
            productsProductDetailsMainViewModel.Prepare(new ProductToDisplayModel {ProductId = productId});

            var dialogFragment = new ProductsProductDetailsMainViewFragment
            {
                DataContext = productsProductDetailsMainViewModel,
                IsVisibleInDialogFragment = true,
                DefaultToProductDetailsInfoTab = defaultToProductDetailsInfoTab
            };

            using var dialog = await dialogService.CreateDialogWithFragmentOk("ProductDetailsDialog", dialogFragment, _ => Task.CompletedTask,
                new DialogOptionsModel {FocusHandledByContentControls = true});

            // The outer await gets the task returned by Show and the inner one waits for it, so
            // this method returns only after that task completes; the using then disposes the
            // dialog.
            await (await dialog.Show());
        }
    }
}
