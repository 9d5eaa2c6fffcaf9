/*
 * Screen for changing a product's inventory: it finds the storage, product and change button in
 * the bound layout, limits which storages may be picked, and registers a focus-and-validation
 * manager on the view model. The manager's first entry checks the chosen source storage, and its
 * second checks the product. A watcher on the view model's SourceStorage copies that storage's
 * owner id onto the product control, so the product lookup follows the selected storage. The view
 * model clears either control through the two exposed actions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ChangeProductInventoryView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true, PopBackStack = MvxPopBackStack.ToMarked)]
public class ChangeProductInventoryViewFragment : FragmentBase<ChangeProductInventoryViewModel>, IChangeProductInventoryView
{
    private StorageInputControl _storageDestination;
    private ProductAutocompleteControl _product;
    private ActionButtonControl _changeButton;

    public Action ClearProductControl => () => _product?.Init();
    public Action ClearStorageControl => () => _storageDestination.Init();

    protected override View InflateAndSetTitle()
    {
        View view = this.BindingInflate(Resource.Layout.controller_stock_product_change, null!);
        SetTitle(Resource.String.change_product_inventory);
        return view;
    }

    protected override void FindAndConfigureControls()
    {
        _storageDestination =
            View.FindViewById<StorageInputControl>(Resource.Id.StorageInput);
        _product =
            View.FindViewById<ProductAutocompleteControl>(Resource.Id.ProductInput);
        _changeButton =
            View.FindViewById<ActionButtonControl>(Resource.Id.ChangeButton);
        // Focus starts on the storage control and locked storages are disabled. The dictionary
        // maps each storage type to the in-zone kinds it may belong to: containers to the
        // defective or delivered product kinds, and locations to the all-products or developing
        // kinds.
        if (_storageDestination != null)
        {
            _storageDestination.RequestFocus();
            _storageDestination.DisableLockedStorage = true;

            _storageDestination.AllowedStorageTypesInZoneByStorageType =
                new Dictionary<StorageType, List<StorageTypeInZone>>
                {
                    {
                        StorageType.Container, new List<StorageTypeInZone>
                        {
                            StorageTypeInZone.DefectiveProducts, StorageTypeInZone.DeliveredProducts
                        }
                    },
                    {
                        StorageType.Location, new List<StorageTypeInZone>
                        {
                            StorageTypeInZone.AllProducts, StorageTypeInZone.Developing
                        }
                    }
                };
        }
    }

    protected override Task InitializeView()
    {
        ConfigureFormValidator();

        return Task.CompletedTask;
    }

    protected override void SetupPropertyWatchers()
    {
        WatchSourceStorage();
    }

    private void ConfigureFormValidator()
    {
        ViewModel.FormFocusAndValidationManager =
            new FormFocusAndValidationManager<ChangeProductInventoryViewModel>(ViewModel,
                new List<FocusControlModel>
                {
                    new FocusControlModel("SourceStorage", () => 
                        ViewModel.SourceStorage is { IsLocked: false } &&
                        (ViewModel.SourceStorage.ZoneStorageTypeInZoneId != StorageTypeInZone.DefectiveProducts && ViewModel.SourceStorage.ZoneStorageTypeInZoneId != StorageTypeInZone.DeliveredProducts
                        || ViewModel.SourceStorage.StorageTypeId == StorageType.Container), _storageDestination),
                    new FocusControlModel("Product", () => ViewModel.Product != null, _product)
                }, _changeButton,
                onAutomaticFormSubmission: ViewModel.ChangeHandler);
    }
    
    private void WatchSourceStorage()
    {
        ViewModel.WatchProperty(nameof(ViewModel.SourceStorage), () =>
        {
            // A null storage leaves the previous owner id on the product control.
            if (ViewModel.SourceStorage != null)
                _product.OwnerId = ViewModel.SourceStorage.OwnerId;
        });
    }
}
