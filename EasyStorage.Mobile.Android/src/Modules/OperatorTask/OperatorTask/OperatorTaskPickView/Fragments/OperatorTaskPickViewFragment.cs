/*
 * Runs the pick screen for an operator task, where a source storage, one product with a quantity
 * and a destination container are chosen. FindAndConfigureControls caches the inputs and gives the
 * destination input the view model's custom lookup and validation. ConfigureValidator builds the
 * form rules from the cached controls. It picks the container or location input for the source,
 * depending on SourceStorageIsContainer. The three private predicates compare the first selected
 * product with the task row's product id and quantity.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.Fragments;

[MvxFragmentPresentation(
    typeof(MainViewModel),
    Resource.Id.content_frame,
    true)]
[Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskPickView.Fragments.OperatorTaskPickViewFragment")]
public class OperatorTaskPickViewFragment
    : FragmentBase<OperatorTaskPickViewModel>, IFragmentWithBackButtonImplementationBase
{
    private StorageInputControl _storageSource;
    private StorageInputControl _locationSource;
    private ProductsAutocompleteControl _products;
    private StorageInputControl _storageDestination;
    private ActionButtonControl _pickButton;
    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.operator_task_pick_view_fragment, null);
        SetTitle(Resource.String.OperatorTaskPickView_Title);
        return view;
    }
    protected override void FindAndConfigureControls()
    {

        _storageSource = View.FindViewById<StorageInputControl>(Resource.Id.OperatorTaskPickView_StorageSource_StorageInputControl);
        _locationSource = View.FindViewById<StorageInputControl>(Resource.Id.OperatorTaskPickView_LocationSource_StorageInputControl);
        _products = View.FindViewById<ProductsAutocompleteControl>(Resource.Id.OperatorTaskPickViewFragment_Product_ProductAutocompleteControl);
        _storageDestination = View.FindViewById<StorageInputControl>(Resource.Id.OperatorTaskPickView_StorageDestination_StorageInputControl);
        _pickButton = View.FindViewById<ActionButtonControl>(Resource.Id.OperatorTaskPickViewFragment_Pick_ActionButtonControl);

        // The destination input may be absent from the layout, so the custom storage lookup and
        // validation are attached only when it exists.
        if(_storageDestination != null)
        {
            _storageDestination.CustomStorageGet = ViewModel.CustomStorageGet;
            _storageDestination.CustomStorageValidation = ViewModel.CustomStorageValidation;
        }

    }
    protected override Task InitializeView()
    {
        ViewModel.InitModel();
        return Task.CompletedTask;
    }

    protected override void ConfigureValidator()
    {
        // SourceStorageIsContainer is read once, when the validator is built, to pick the input
        // for SourceStorage; changing it afterwards does not switch controls. No
        // automatic-submission callback is given here, unlike the move screens.
        ViewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<OperatorTaskPickViewModel>(
        ViewModel,
            new()
            {
                ViewModel.SourceStorageIsContainer ?
                    new("SourceStorage", () => ViewModel.SourceStorage != null, _storageSource)
                    : new("SourceStorage", () => ViewModel.SourceStorage != null, _locationSource),
                new("ProductsSelected", IsPickProductValid, ProductControlShouldKeepFocus, _products),
                new("Container", () => ViewModel.Container != null, _storageDestination),
            },
            _pickButton,

            additionalValidations: new() { new(IsPickProductQuantityValid) });
    }

    /// <summary>
    /// True while the first selected product is the task's product and its quantity is below the
    /// task quantity. Example: task quantity 10 with 4 selected gives true, and 10 selected gives
    /// false.
    /// </summary>
    private bool ProductControlShouldKeepFocus()
    {
        var product = ViewModel.ProductsSelected?.FirstOrDefault();
        if (product?.Id == ViewModel.OperatorTaskRowModel.ProductId &&
            product?.Quantity != null &&
            product?.Quantity < ViewModel.OperatorTaskRowModel.Quantity)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Nullable comparisons with a missing selection yield false, so the accepted range is 1 up to
    /// the task quantity inclusive. Example: with task quantity 10, the values 0 and 11 fail and 10
    /// passes.
    /// </summary>
    private bool IsPickProductQuantityValid()
    {
        var quantity = ViewModel.ProductsSelected?.FirstOrDefault()?.Quantity;
        return quantity > 0 && quantity <= ViewModel.OperatorTaskRowModel.Quantity;
    }

    /// <summary>
    /// Only the product match and a positive quantity are checked here; the upper limit comes from
    /// IsPickProductQuantityValid. With nothing selected, the quantity comparison is false, so the
    /// result is false.
    /// </summary>
    private bool IsPickProductValid()
    {
        var product = ViewModel.ProductsSelected?.FirstOrDefault();

        return
            product?.Id == ViewModel.OperatorTaskRowModel.ProductId &&
            product?.Quantity > 0;
    }

    public async void BackPressed(Action backPressedActivityImpl)
    {
        await ViewModel.OnBackPressed(backPressedActivityImpl);
    }
}
