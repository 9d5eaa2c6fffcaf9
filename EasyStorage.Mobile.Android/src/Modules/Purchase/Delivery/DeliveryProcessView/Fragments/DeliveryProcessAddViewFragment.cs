/*
 * Screen for adding a product to a delivery: it finds the product, destination storage, amount
 * picker and add button in the bound layout, limits which zones a container destination may sit
 * in, and stores a focus-and-validation manager on the view model. That manager gets the product
 * and storage controls, in that order. The view model reaches back into the screen through the two
 * Clear actions, which re-run Init on the matching control. The zone limit is set again on every
 * resume, so a changed view-model flag takes effect there.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Other.HorizontalNumberPickerControlView;

namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryProcessView.Fragments;

[MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.MainViewPager, ActivityHostViewModelType = typeof(MainViewModel))]
public class DeliveryProcessAddViewFragment : FragmentBase<DeliveryProcessAddViewModel>, IDeliveryProcessAddView
{
    private ProductAutocompleteControl _productCodeEdit;
    private StorageInputControl _destinationStorageEdit;
    private ActionButtonControl _addButton;
    private HorizontalNumberPickerControl _productAmountInContainer;
    
    /// <summary>
    /// Each read returns a new delegate that calls Init on whatever control the field holds when
    /// the delegate runs, so it must only run after the child views have been looked up.
    /// </summary>
    public Action ClearProductControl => () => _productCodeEdit.Init();
    public Action ClearStorageControl => () => _destinationStorageEdit.Init();

    protected override View InflateAndSetTitle()
    {
        View view = this.BindingInflate(Resource.Layout.controller_purchase_delivery_product, null!);

        return view;
    }

    protected override void InitializeChildViewsObsoleteInFuture()
    {
        _productCodeEdit = View.FindViewById<ProductAutocompleteControl>(Resource.Id.ProductInput);
        _destinationStorageEdit = View.FindViewById<StorageInputControl>(Resource.Id.DestinationStorageInput);
        _productAmountInContainer =
            View.FindViewById<HorizontalNumberPickerControl>(Resource.Id.ProductAmountInContainer);
        _addButton = View.FindViewById<ActionButtonControl>(Resource.Id.AddActionButton);
        // FindViewById returns null when the layout lacks the id, so the flags are set only on
        // controls that exist; the amount picker may go below zero.
        if (_productAmountInContainer != null)
            _productAmountInContainer.AllowLowerThanZero = true;
        if (_destinationStorageEdit != null)
            _destinationStorageEdit.AllowLocationsOnlyWhenInShelfZone = true;
    }

    protected override void OnResumeRefactorInFuture()
    {
        if (_destinationStorageEdit != null)
        {
            // The property pattern is also false when ViewModel is null, which falls to the wider
            // list. Example: with the flag true, containers get only ReceiveZone; with it false,
            // they get five zone types, ReceiveZone among them. Only the Container key is filled,
            // so no zone list is set for other storage types.
            if (ViewModel is { DeliveryAllowReceiveOnlyOnContainersInReceiveZones: true })
                _destinationStorageEdit.AllowedZoneTypesByStorageType =
                    new Dictionary<StorageType, List<ZoneType>>
                    {
                        {
                            StorageType.Container,
                            new List<ZoneType>
                                { ZoneType.ReceiveZone }
                        },
                    };
            else
                _destinationStorageEdit.AllowedZoneTypesByStorageType =
                    new Dictionary<StorageType, List<ZoneType>>
                    {
                        {
                            StorageType.Container, new List<ZoneType>
                            {
                                ZoneType.FullFillmentZone, ZoneType.QualityControlZone, ZoneType.ReceiveZone, ZoneType.DevelopmentZone,
                                ZoneType.CreateProductZone
                            }
                        },
                    };
        }
    }

    protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        ConfigureFormValidator();

        return Task.CompletedTask;
    }

    protected override void SetupPropertyWatchers()
    {
    }

    private void ConfigureFormValidator()
    {
        // Each validity lambda reads its view-model property when it is invoked, not now, while
        // AddHandler as a method group is bound to the ViewModel instance present at this point.
        ViewModel.FormFocusAndValidationManager =
            new FormFocusAndValidationManager<DeliveryProcessAddViewModel>(ViewModel,
                new List<FocusControlModel>
                {
                    new FocusControlModel("Product", () => ViewModel.Product != null, _productCodeEdit),
                    new FocusControlModel("DestinationStorage", () => ViewModel.DestinationStorage != null, _destinationStorageEdit)
                }, _addButton, 
                onAutomaticFormSubmission: ViewModel.AddHandler);
    }
}
