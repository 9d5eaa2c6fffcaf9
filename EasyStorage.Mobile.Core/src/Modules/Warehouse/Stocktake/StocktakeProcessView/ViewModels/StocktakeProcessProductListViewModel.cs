/*
 * Turns a tap on a stocktake product into a message that opens the product form, filled with that
 * product's name, code, barcode, quantity and id, without a server call. When the parent stocktake
 * lists requested products, only those products may be opened, and any other product shows a
 * localized notification instead.
 */
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.Control;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;

public class StocktakeProcessProductListViewModel( IBaseClassAggregatedService baseClassAggregatedService ) : ChildBaseViewModel<StocktakeProcessViewModel>(
    baseClassAggregatedService ) {
    private ICommand _goToProductForm;

    private void GoToProductFormHandler( StocktakeProduct product ) {
        // An empty requested list means there is no restriction, so any product passes this check.
        if( ParentViewModel.StocktakeProcessModel.ProductsRequested.Any()
            && ParentViewModel.StocktakeProcessModel.ProductsRequested.All( p => p.ProductId != product.ProductId ) ) {
            BaseClassAggregatedService.NotificationService.Notify( BaseClassAggregatedService.LocalizationService.GetString( "stocktake_only_requested_producst_are_allowed" ) );

            return;
        }

        BaseClassAggregatedService.Messenger.Publish( GoToProductFormViewModelAndSetProduct
                                                          .GoToProductFormViewModelAndSetWithoutServerCall( this, product.ProductDisplayName, product.ProductCode,
                                                                                                            product.ProductBarcode, product.Quantity, product.ProductId ) );
    }

    public ICommand GoToProductForm {
        get {
            // Each read creates a new command bound to the handler.
            _goToProductForm = new MvxCommand<StocktakeProduct>( GoToProductFormHandler );

            return _goToProductForm;
        }
    }
}
