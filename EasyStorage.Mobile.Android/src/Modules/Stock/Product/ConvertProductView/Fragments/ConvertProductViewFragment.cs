/*
 * Screen for converting one product into another: it finds the source and destination product and
 * storage inputs plus a convert button, limits the storage pickers, and chains the four inputs
 * into a focus-and-validation manager on the view model. InitView resets the view model and each
 * input, then puts focus back on the source storage. It runs once during view initialization and
 * is also handed to the view model, so the view model can reset the screen itself; that needs the
 * child views to have been looked up first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ConvertProductView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ConvertProductView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true, PopBackStack = MvxPopBackStack.ToMarked)]
public class ConvertProductViewFragment : FragmentBase<ConvertProductViewModel>
{
    private ProductAutocompleteControl _sourceProductInput;
    private ProductAutocompleteControl _destinationProductInput;
    private StorageInputControl _sourceStorage;
    private StorageInputControl _destinationStorage;
    private ActionButtonControl _convertButton;

    protected override View InflateAndSetTitle()
    {
        View view = this.BindingInflate(Resource.Layout.controller_stock_product_convert, null!);

        SetTitle(Resource.String.convert);

        return view;
    }

    protected override void InitializeChildViewsObsoleteInFuture()
    {
        _sourceProductInput = View.FindViewById<ProductAutocompleteControl>(Resource.Id.SourceProductInput);
        _destinationProductInput = View.FindViewById<ProductAutocompleteControl>(Resource.Id.DestinationProductInput);
        _sourceStorage = View.FindViewById<StorageInputControl>(Resource.Id.SourceStorageInput);
        _destinationStorage = View.FindViewById<StorageInputControl>(Resource.Id.DestinationStorageInput);
        // Both pickers disable locked storages and the destination allows locations only in shelf
        // zones, but all of this is applied only when the destination control exists; the source
        // is checked separately.
        if (_destinationStorage != null)
        {
            _destinationStorage.AllowLocationsOnlyWhenInShelfZone = true;
            if (_sourceStorage != null)
                _sourceStorage.DisableLockedStorage = true;
            _destinationStorage.DisableLockedStorage = true;
        }
        _convertButton = View.FindViewById<ActionButtonControl>(Resource.Id.ConvertActionButton);
        // InitView uses the fields without null checks, so the view model may call it only after
        // the lookups above have filled them.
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
        _sourceProductInput.Init();
        _destinationProductInput.Init();
        _destinationStorage.Init();

        _sourceStorage.RequestFocus();
    }

    private void ConfigureFormValidator()
    {
        var viewModel = ViewModel;
        var viewModelForLambda = ViewModel;

        // The entries run source storage, source product, destination product, then destination
        // storage. The source-storage entry also carries the view model's
        // SetAllowedSourceProductIdsIfSourceStorageChanged as an extra callback.
        var focusControlModels = new List<FocusControlModel>()
        {
            new FocusControlModel("SourceStorage",
                () => ViewModel.SourceStorage != null,
                _sourceStorage,
                ViewModel.SetAllowedSourceProductIdsIfSourceStorageChanged),
            new FocusControlModel("SourceProduct",
                () => ViewModel.SourceProduct != null,
                _sourceProductInput),
            new FocusControlModel("DestinationProduct",
                () => ViewModel.DestinationProduct != null,
                _destinationProductInput),
            new FocusControlModel("DestinationStorage",
                () => ViewModel.DestinationStorage != null,
                _destinationStorage),
        };

        // viewModel and viewModelForLambda hold the same instance; the last three constructor
        // arguments are left null.
        viewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<ConvertProductViewModel>(viewModelForLambda, focusControlModels, _convertButton, null, null, null);
    }
}
