/*
 * Hosts the add-product page of the stocktake process pager. It holds a product autocomplete
 * control and a save button, tied together by a form validator that requires a chosen product
 * before saving.
 */
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Android.Views.ViewGroup;
using static MvvmCross.Platforms.Android.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using R = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Stocktake.StocktakeProcessView.Fragments
{
    /// <summary>
    /// Represents the view fragment to display stocktake product add.
    /// </summary>
    /// <seealso cref="FragmentBase{StocktakeProductAddViewModel}" />
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = R.Id.vp_StocktakeProcessView, ActivityHostViewModelType = typeof(MainViewModel))]
    public class StocktakeProductAddViewFragment : FragmentBase<StocktakeProductAddViewModel>
    {
        /// <summary>
        /// The product code edit.
        /// </summary>
        private ProductAutocompleteControl _productCodeEdit; 

        /// <summary>
        /// Save button handed to the form validator as its submit control.
        /// </summary>
        private ActionButtonControl _saveButton;

        /// <inheritdoc />
        protected override View InflateAndSetTitle()
        {
            SetTitle(Resource.String.stocktakes_list_title);

            var view = this.BindingInflate(R.Layout.stocktake_product_add_view, null);

            return view;
        }

        /// <inheritdoc />
        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _productCodeEdit = View.FindViewById<ProductAutocompleteControl>(Resource.Id.acrv_ProductCode);
            _saveButton = View.FindViewById<ActionButtonControl>(Resource.Id.wacrv_SaveButton);

            // FindViewById returns null when the id is absent from the layout, hence the check
            // before the control is used.
            if (_productCodeEdit != null)
            {
                // Copies the view model's OwnerId onto the autocomplete control once, when child
                // views are set up; a later change to the view model's value is not pushed here.
                _productCodeEdit.OwnerId = ViewModel.OwnerId;
            }
        }

        /// <inheritdoc />
        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Relies on _productCodeEdit and _saveButton having been found when child views were
            // initialized.
            ConfigureFormValidator();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Configures the form validator.
        /// </summary>
        private void ConfigureFormValidator()
        {
            // The only rule: the form counts as valid once ViewModel.Product is non-null, keyed by
            // that property's name.
            var controlModels = new List<FocusControlModel>
            {
                new FocusControlModel(
                    nameof(ViewModel.Product),
                    () => ViewModel.Product != null,
                    _productCodeEdit)
            };

            // The manager is stored on the view model, and automatic submission runs
            // ViewModel.SaveHandler.
            ViewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<StocktakeProductAddViewModel>(
                ViewModel,
                controlModels,
                _saveButton,
                onAutomaticFormSubmission: ViewModel.SaveHandler);
        }
    }
}
