/*
 * Screen for moving a product from a storage in one warehouse to a storage in another. Besides
 * finding and resetting its inputs, it passes callbacks into the focus-and-validation manager that
 * keep the controls in step. Setting the source storage sets the product control's owner and
 * blocks the source warehouse on the destination picker, and setting the destination blocks its
 * warehouse on the source picker. The view model's amount method is tied to both the source
 * storage and the product. InitView is also handed to the view model so it can reset the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductBetweenWarehousesView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.MoveProductBetweenWarehousesView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true, PopBackStack = MvxPopBackStack.ToMarked)]
public class MoveProductBetweenWarehousesViewFragment : FragmentBase<MoveProductBetweenWarehousesViewModel>
{
    private ProductAutocompleteControl _productInput;
    private StorageInputControl _sourceStorage;
    private StorageInputControl _destinationStorage;
    private ActionButtonControl _moveButton;

    protected override View InflateAndSetTitle()
    {
        View view = this.BindingInflate(Resource.Layout.controller_stock_product_move_product_between_warehouses, null!);

        SetTitle(Resource.String.move_product_between_warehouses);

        return view;
    }

    protected override void InitializeChildViewsObsoleteInFuture()
    {
        // The lookups run only when the fragment has a root view; ViewModel.InitView is assigned
        // in either case.
        if (View != null)
        {
            _productInput = View.FindViewById<ProductAutocompleteControl>(Resource.Id.ProductInput);
            _sourceStorage = View.FindViewById<StorageInputControl>(Resource.Id.SourceStorageInput);
            _destinationStorage = View.FindViewById<StorageInputControl>(Resource.Id.DestinationStorageInput);
            if (_destinationStorage != null)
            {
                _destinationStorage.AllowLocationsOnlyWhenInShelfZone = true;
                if (_sourceStorage != null)
                    _sourceStorage.DisableLockedStorage = true;
                _destinationStorage.DisableLockedStorage = true;
            }
            _moveButton = View.FindViewById<ActionButtonControl>(Resource.Id.MoveActionButton);
        }
        ViewModel.InitView = InitView;
    }

    protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        InitView();

        ConfigureFormValidator();

        return Task.CompletedTask;
    }

    private void InitView()
    {
        ViewModel.InitModel();

        _sourceStorage.Init();
        _productInput.Init();
        _destinationStorage.Init();

    }

    private Task SetProductInputOwner()
    {
        // Example: a source in ReceiveZone or ReturnZone gives Guid.Empty, a source in any other
        // zone gives that storage's OwnerId, and no source also gives Guid.Empty. The Task return
        // lets this method be passed as a FocusControlModel callback.
        if (_sourceStorage.Storage != null)
            _productInput.OwnerId = 
                _sourceStorage.Storage.ZoneTypeId == ZoneType.ReceiveZone
                || _sourceStorage.Storage.ZoneTypeId == ZoneType.ReturnZone
                ?
                Guid.Empty
                :
                _sourceStorage.Storage.OwnerId;
        else
            _productInput.OwnerId = Guid.Empty;

        return Task.CompletedTask;
    }

    private Task SetDestinationStorageDisabledWarehousesIds()
    {
        // Example: a source in warehouse W gives the destination picker the list [W]; with no
        // source, the list is replaced by an empty one.
        _destinationStorage.DisabledWarehouseIds = 
            _sourceStorage.Storage == null ? 
                Enumerable.Empty<Guid>().ToList() 
                : 
                new List<Guid> { _sourceStorage.Storage.WarehouseId };

        return Task.CompletedTask;
    }

    private Task SetSourceStorageDisabledWarehouseIds()
    {
        // Mirror of the method above, driven by the destination storage's warehouse and applied to
        // the source picker, so each picker's disabled list holds the other picker's current
        // warehouse.
        _sourceStorage.DisabledWarehouseIds =
            _destinationStorage.Storage == null ?
                Enumerable.Empty<Guid>().ToList()
                :
                new List<Guid> { _destinationStorage.Storage.WarehouseId };

        return Task.CompletedTask;
    }

    private void ConfigureFormValidator()
    {
        var viewModel = ViewModel;
        var viewModelForLambda = ViewModel;

        // SetProductAmountIfProductOrSourceStorageChanged is registered on both the source storage
        // and the product entries, so it is attached to a change in either one.
        var focusControlModels = new List<FocusControlModel>()
        {
            new FocusControlModel("SourceStorage",
                () => ViewModel.SourceStorage != null,
                _sourceStorage,
                SetProductInputOwner,
                SetDestinationStorageDisabledWarehousesIds,
                ViewModel.SetProductAmountIfProductOrSourceStorageChanged),
            new FocusControlModel("Product",
                () => ViewModel.Product != null,
                _productInput,
                ViewModel.SetProductAmountIfProductOrSourceStorageChanged
                ),
            new FocusControlModel("DestinationStorage",
                () => ViewModel.DestinationStorage != null,
                _destinationStorage,
                SetSourceStorageDisabledWarehouseIds)
        };

        // The lambda reads ViewModel and calls MoveHandler only when it is invoked, not when the
        // manager is built.
        viewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<MoveProductBetweenWarehousesViewModel>(viewModelForLambda, focusControlModels, _moveButton, null, null, () => ViewModel.MoveHandler(), null);
    }
}
