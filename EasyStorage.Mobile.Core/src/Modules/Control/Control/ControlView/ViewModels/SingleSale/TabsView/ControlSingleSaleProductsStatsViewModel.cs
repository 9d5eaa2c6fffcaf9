/*
 * Drives the product statistics tab of the single-sale control screen, reading its data from the
 * parent view model's DataModel. Watchers on SaleProductsStats and SelectedContainerId recompute
 * two button flags whenever either changes, so the flags only follow the data once
 * SetupPropertyWatchers has run. The commands hand off to the parent to confirm or finish a
 * container. Choosing a product stores it as ProductToConfirm and then navigates to the product
 * form.
 */
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;

public class
    ControlSingleSaleProductsStatsViewModel : ChildBaseViewModel<ControlSingleSaleMainViewModel>
{
    private bool _confirmContainerWithoutControlButtonVisible;
    private IMvxCommand _confrimContainerWithoutControlHandler;
    private bool _finishControlWithLackOfProductsButtonVisible;
    private IMvxCommand _finishContainerControlWithLackOfProducts;
    private ICommand _goToProductForm;

    public ControlSingleSaleProductsStatsViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }

    public override void SetupPropertyWatchers()
    {
        WatchSelectedContainerId();
        WatchSaleProductStats();
    }

    private void WatchSaleProductStats()
    {
        WatchProperty(ParentViewModel.DataModel, nameof(ParentViewModel.DataModel.SaleProductsStats),
            SetButtonsVisibility,
            watchExactMvxObservableCollection: false);
    }

    private void WatchSelectedContainerId()
    {
        WatchProperty(ParentViewModel.DataModel, nameof(ParentViewModel.DataModel.SelectedContainerId),
            SetButtonsVisibility,
            watchExactMvxObservableCollection: false);
    }

    /// <summary>
    /// Both buttons need an unverified sale, a selected container and a user with the
    /// OperatorMaster role. The confirm button also needs a phone device, and the finish button
    /// needs at least one stat with LessQuantityAfterControl set. For example, a master on a tablet
    /// with one short product sees only the finish button.
    /// </summary>
    private void SetButtonsVisibility()
    {
        // Combines the role check with the sale and container conditions that both buttons share.
        var userHasMasterRole = !ParentViewModel.Sale.IsSaleVerified &&
                                ParentViewModel.DataModel.SelectedContainerId != null &&
                                BaseClassAggregatedService.GlobalStateService.UserData.Roles.Any(r =>
                                    r == "OperatorMaster");

        ConfirmContainerWithoutControlButtonVisible =
            BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Phone &&
            userHasMasterRole;

        FinishControlWithLackOfProductsButtonVisible =
            userHasMasterRole &&
            ParentViewModel.DataModel.SaleProductsStats.Any(p => p.LessQuantityAfterControl);
    }

    public bool ConfirmContainerWithoutControlButtonVisible
    {
        get => _confirmContainerWithoutControlButtonVisible;
        set => SetProperty(ref _confirmContainerWithoutControlButtonVisible, value);
    }

    public bool FinishControlWithLackOfProductsButtonVisible
    {
        get => _finishControlWithLackOfProductsButtonVisible;
        set => SetProperty(ref _finishControlWithLackOfProductsButtonVisible, value);
    }

    /// <summary>
    /// Each read of this property, as with the other two commands, builds a new command instance
    /// and overwrites the field, so two reads return two separate objects.
    /// </summary>
    public IMvxCommand ConfrimContainerWithoutControl
    {
        get
        {
            _confrimContainerWithoutControlHandler =
                new NonParallelCommandAsync(ConfirmContainerWithoutControlHandler);
            return _confrimContainerWithoutControlHandler;
        }
    }

    private async Task ConfirmContainerWithoutControlHandler()
    {
        await ParentViewModel.ConfirmContainerWithoutControlHandler();
    }

    public IMvxCommand FinishContainerControlWithLackOfProducts
    {
        get
        {
            _finishContainerControlWithLackOfProducts =
                new NonParallelCommandAsync(FinishContainerControlWithLackOfProductsHandler);
            return _finishContainerControlWithLackOfProducts;
        }
    }

    private async Task FinishContainerControlWithLackOfProductsHandler()
    {
        await ParentViewModel.FinishContainerHandler(true);
    }

    public ICommand GoToProductForm
    {
        get
        {
            _goToProductForm = new MvxCommand<SaleProductStatViewModel>(GoToProductFormHandler);
            return _goToProductForm;
        }
    }

    /// <summary>
    /// Does nothing once the sale is verified. Otherwise it fills ProductToConfirm before
    /// navigating, so the form finds the product already set. Quantity is the picked quantity on a
    /// phone and 1 on other devices: with 5 picked, a phone gets 5 and a tablet gets 1.
    /// </summary>
    private void GoToProductFormHandler(SaleProductStatViewModel product)
    {
        if (!ParentViewModel.Sale.IsSaleVerified)
        {
            ParentViewModel.DataModel.ProductToConfirm = new ProductAutocompleteItemModel
            {
                Id = product.ProductId,
                DisplayName = product.ProductDisplayName,
                Barcode = product.ProductBarcode,
                Code = product.ProductCode,
                Quantity = BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Phone
                    ? product.QuantityPicked
                    : 1
            };
            ParentViewModel.NavigateToProductForm();
        }
    }
}
