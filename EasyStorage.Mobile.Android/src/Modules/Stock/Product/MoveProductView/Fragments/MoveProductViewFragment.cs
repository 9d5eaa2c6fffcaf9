/*
 * Hosts the move-product screen, where the user picks a source storage, a product and a
 * destination storage and then triggers the move. The fragment inflates and binds its layout,
 * looks up the three input controls and the move button, and hands the view model a callback that
 * resets the model and all three controls. After that reset it builds a focus and validation
 * manager over the fields, in the order source, product, destination. The small handlers tie the
 * fields together: the source storage sets the product owner and limits the destination's
 * warehouse, and the destination limits the source's warehouse in return.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using static EasyStorage.Mobile.Core.Infrastructure.BaseViewModels.BaseViewModel;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.MoveProductView.Fragments
{
    /// <summary>
    /// Shown inside the MainViewModel host's content frame and added to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.menu_fl_content, true)]
    [Register("EasyStorage.Mobile.Android.Modules.Stock.Product.MoveProductView.Fragments.MoveProductViewFragment")]
    public class MoveProductViewFragment : FragmentBase<MoveProductViewModel>
    {
        private ProductAutocompleteControl _productInput;
        private StorageInputControl _sourceStorage;
        private StorageInputControl _destinationStorage;
        private ActionButtonControl _moveButton;

        protected override View InflateAndSetTitle()
        {
            // No parent is passed, so the view is not attached here; the base class is expected to
            // place it.
            View view = this.BindingInflate(Resource.Layout.fragment_product_move_product, null);
            SetTitle(Resource.String.main_move_product_fragment_title);
            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _productInput = View.FindViewById<ProductAutocompleteControl>(Resource.Id.move_product_product_input_control);
            _sourceStorage = View.FindViewById<StorageInputControl>(Resource.Id.move_product_source_storage_input_control);
            _destinationStorage = View.FindViewById<StorageInputControl>(Resource.Id.move_product_destination_storage_input_control);

            // The storage flags are set only when the destination control exists, and the source
            // flag additionally needs the source control.
            if (_destinationStorage != null)
            {
                _destinationStorage.AllowLocationsOnlyWhenInShelfZone = true;
                if (_sourceStorage != null)
                    _sourceStorage.DisableLockedStorage = true;
                _destinationStorage.DisableLockedStorage = true;
            }

            _moveButton = View.FindViewById<ActionButtonControl>(Resource.Id.move_product_save_button);

            // Lets the view model run the same reset as the first initialization, for example to
            // clear the form again.
            ViewModel.InitView = InitView;
        }

        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // The reset runs before the validator is built, so the manager is created over freshly
            // initialized controls.
            InitView();
            ConfigureFormValidator();
            return Task.CompletedTask;
        }

        private void InitView()
        {
            // The model is reset before the controls re-initialize against it.
            ViewModel.InitModel();
            _sourceStorage.Init();
            _productInput.Init();
            _destinationStorage.Init();
        }

        private Task SetProductInputOwnerIfSourceStorageChanged()
        {
            // With no source storage the owner filter falls back to Guid.Empty.
            _productInput.OwnerId = _sourceStorage.Storage == null ?
                Guid.Empty : _sourceStorage.Storage.OwnerId;
            return Task.CompletedTask;
        }

        private Task SetDestinationStorageAllowedWarehouseIds()
        {
            // If the source lies in warehouse W, the destination may only choose from [W]; with no
            // source the list is empty.
            _destinationStorage.AllowedWarehouseIds = _sourceStorage.Storage == null ?
                Enumerable.Empty<Guid>().ToList() :
                new() { _sourceStorage.Storage.WarehouseId };
            return Task.CompletedTask;
        }

        private Task SetSourceStorageAllowedWarehouseIds()
        {
            // Mirror of the destination rule: the destination's warehouse becomes the only
            // warehouse allowed for the source.
            _sourceStorage.AllowedWarehouseIds = _destinationStorage.Storage == null ?
                Enumerable.Empty<Guid>().ToList() :
                new() { _destinationStorage.Storage.WarehouseId };
            return Task.CompletedTask;
        }

        private void ConfigureFormValidator()
        {
            // Each field is valid once its view model value is non-null, and the methods listed
            // after each control are the handlers registered for that field. The source storage
            // and the product both register the view model's amount update, and the move button
            // runs MoveHandler(true).
            ViewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<MoveProductViewModel>(
                ViewModel,
                new List<FocusControlModel>
                {
                    new FocusControlModel(nameof(ViewModel.SourceStorage),
                        () => ViewModel.SourceStorage != null, _sourceStorage,
                        SetProductInputOwnerIfSourceStorageChanged, SetDestinationStorageAllowedWarehouseIds,
                        ViewModel.SetProductAmountIfProductOrSourceStorageChanged),
                    new FocusControlModel(nameof(ViewModel.Product),
                        () => ViewModel.Product != null, _productInput, ViewModel.SetProductAmountIfProductOrSourceStorageChanged),
                    new FocusControlModel(nameof(ViewModel.DestinationStorage),
                        () => ViewModel.DestinationStorage != null, _destinationStorage, SetSourceStorageAllowedWarehouseIds),
                },
                _moveButton, null, null, () => ViewModel.MoveHandler(true));
        }

    }
}
