/*
 * Defines a sale-finished messenger message and a child view model of the multi-pick main view
 * model whose command sends a product stats row to the product form. The handler fills the
 * parent's shared ProductToConfirm and then asks the parent to navigate, so the form reads what
 * was just set.
 */
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Models.Product;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;

/// <summary>
/// Carries only its sender; on tablets the sales list clears its selection when it receives one.
/// </summary>
public class NotifySaleFinishedMessage(object sender) : MvxMessage(sender) { }

public class ControlMultiPickProductsStatsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : ChildBaseViewModel<ControlMultiPickMainViewModel>(baseClassAggregatedService)
{
    private ICommand _goToProductForm;
    private void GoToProductFormHandler(SaleProductStatViewModel product)
    {
        // A row opens the form only while its sale is in a multi-pick group or not yet verified;
        // otherwise the tap does nothing.
        if (ParentViewModel.Sale.IsInMultiPickGroup || !ParentViewModel.Sale.IsSaleVerified)
        {
            ParentViewModel.DataModel.ProductToConfirm = new ProductAutocompleteItemModel
            {
                Id = product.ProductId,
                DisplayName = product.ProductDisplayName,
                Barcode = product.ProductBarcode,
                Code = product.ProductCode,
                Quantity = BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Phone ? product.QuantityPicked : 1
            };

            ParentViewModel.NavigateToProductForm();
        }
    }

    public ICommand GoToProductForm
    {
        get
        {
            // Each read builds a fresh command bound to the handler.
            _goToProductForm = new MvxCommand<SaleProductStatViewModel>(GoToProductFormHandler);
            return _goToProductForm;
        }
    }
}
