/*
 * Hosts the product replenishment step of an operator task: it inflates the replenishment layout,
 * finds the source storage, product, destination storage and replenish button controls, and lets
 * the view model initialise its model. ConfigureValidator then builds a
 * FormFocusAndValidationManager over the three inputs, each paired with a check that the matching
 * view model property is non-null, and hands it the replenish button. The destination input gets
 * AllowLocationsOnlyWhenInShelfZone set in code. Back presses go to the shared operator task base
 * view model.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView.Fragments
{
    /// <summary>
    /// Shown in the main activity's fragment root holder and added to the back stack; the
    /// int.MinValue arguments leave animations and transition unset, and Inclusive popping also
    /// removes the named entry.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.FragmenRootHolder,
        true,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive

    )]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskReplenishmentView.Fragments.OperatorTaskProductReplenishmentViewFragment")]
    public class OperatorTaskProductReplenishmentViewFragment : FragmentBase<OperatorTaskProductReplenishmentViewModel>, IFragmentWithBackButtonImplementationBase
    {
        #region properties

        /// <summary>
        /// These references are filled in FindAndConfigureControls and captured by
        /// ConfigureValidator, so the validator only works if the controls were found first.
        /// </summary>
        private StorageInputControl _sourceStorageControl = null!;
        private ProductAutocompleteControl _productAutocomplete = null!;
        private StorageInputControl _destinationStorageControl = null!;
        private ActionButtonControl _replenishButton = null!;

        #endregion

        #region fragment

        protected override View InflateAndSetTitle()
        {
            // Bind your main layout XML to the view
            var view = this.BindingInflate(Resource.Layout.fragment_Operator_Task_Product_Rpelnishment, null);

            // Set the fragment title
            SetTitle(Resource.String.Operator_Tasks_Product_Replenishment);

            return view;
        }
        #endregion

        #region configure

        protected override void FindAndConfigureControls()
        {
            // Find and store control references
            _sourceStorageControl = View!.FindViewById<StorageInputControl>(Resource.Id.ReplenishmentSourceStorage)!;
            _productAutocomplete = View!.FindViewById<ProductAutocompleteControl>(Resource.Id.ReplenishmentProduct)!;
            _destinationStorageControl = View!.FindViewById<StorageInputControl>(Resource.Id.ReplenishmentDestinationStorage)!;
            _replenishButton = View!.FindViewById<ActionButtonControl>(Resource.Id.ButtonReplenishment)!;
            // Set in code because it is a fixed control setting, not a bound value.
            _destinationStorageControl.AllowLocationsOnlyWhenInShelfZone = true;
        }
        #endregion

        #region initialization

        protected override Task InitializeView()
        {
            // InitModel is synchronous, so the method returns an already completed task.
            ViewModel.InitModel();
            return Task.CompletedTask;
        }

        #endregion

        #region form validation

        protected override void ConfigureValidator()
        {
            // Each check lambda reads the view model when it is evaluated, not when the manager is
            // built; with SourceStorage and Product set but DestinationStorage null, only the
            // DestinationStorage entry fails.
            ViewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<OperatorTaskProductReplenishmentViewModel>(
                    ViewModel, [
                    new("SourceStorage", () => ViewModel.SourceStorage != null, _sourceStorageControl),
                    new("Product", () => ViewModel.Product != null, _productAutocomplete),
                    new("DestinationStorage", () =>  ViewModel.DestinationStorage != null, _destinationStorageControl)
                ],
                actionButton: _replenishButton);
        }

        #endregion

        #region IFragmentWithBackButtonImplementationBase

        public async void BackPressed(Action backPressedActivityImpl)
        {
            // async void because the interface method returns void; the cast routes to the shared
            // base OnBackPressed along with the activity's back action.
            await ((OperatorTaskBaseViewModel)ViewModel).OnBackPressed(backPressedActivityImpl);
        }
        #endregion
    }
}
