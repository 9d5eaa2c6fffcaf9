/*
 * Shared base for the single-sale product form fragments. After inflating the form, it finds the
 * product code field and confirm button, passes the view model's OwnerId to the field and focuses
 * it. It enables or disables the field as ProductFormIsLocked changes, and installs a focus and
 * validation manager that submits through ConfirmProductAmount. The watchers, InitializeView and
 * the validator all use _productCodeEdit directly, so they assume FindAndConfigureControls found
 * it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;

public class SaleControlProductFormViewBaseFragment<T> : FragmentBase<T>
    where T : ControlSingleSaleProductFormViewModel
{
    private ProductAutocompleteWithStorageControl _productCodeEdit;
    private ActionButtonControl _confirmProductAmountButton;

    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.sale_control_product_form_view, null);

        return view;
    }

    protected override void FindAndConfigureControls()
    {
        if (View != null)
        {
            _productCodeEdit = View.FindViewById<ProductAutocompleteWithStorageControl>(Resource.Id.sale_product_code_edit);

            if (_productCodeEdit != null)
            {
                _productCodeEdit.OwnerId = ViewModel.OwnerId;
            }
            
            _confirmProductAmountButton = View.FindViewById<ActionButtonControl>(Resource.Id.btn_confirm_product);
        }
    }

    protected override void SetupPropertyWatchers()
    {
        ViewModel.WatchProperty(nameof(ControlSingleSaleProductFormViewModel.ProductFormIsLocked), () =>
        {
            // Enabling or disabling the text control is dispatched to the UI thread, since Android
            // views must be changed there.
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
            {
                if (ViewModel.ProductFormIsLocked)
                {
                    _productCodeEdit.DisableTextControl();
                }
                else
                {
                    _productCodeEdit.EnableTextControl();
                }

                return Task.CompletedTask;
            });
        });
        
        // Every change of ProductText moves focus back to the code field; unlike the lock watcher,
        // this call is not dispatched to the UI thread.
        ViewModel.WatchProperty(nameof(ControlSingleSaleProductFormViewModel.ProductText), () =>
        {
            _productCodeEdit.RequestFocus();
        });
    }

    protected override Task InitializeView()
    {
        _productCodeEdit.RequestFocus();
        return Task.CompletedTask;
    }

    protected override void ConfigureValidator()
    {
        // The form has one field: ProductText counts as complete once the parent main view model
        // holds a ProductToConfirm, checked each time the lambda runs. ParentViewModel must be a
        // ControlSingleSaleMainViewModel or the cast throws. The confirm button is passed as the
        // submit control, and ConfirmProductAmount runs on automatic submission.
        ViewModel.FormFocusAndValidationManager =
            new FormFocusAndValidationManager<ControlSingleSaleProductFormViewModel>(ViewModel, new List<FocusControlModel>
                {
                    new(nameof(ControlSingleSaleProductFormViewModel.ProductText), 
                        () => ((ControlSingleSaleMainViewModel)ViewModel.ParentViewModel).DataModel.ProductToConfirm != null, 
                        _productCodeEdit)
                },
                _confirmProductAmountButton,
                onAutomaticFormSubmission: ViewModel.ConfirmProductAmount);
    }
}
