/*
 * An Android custom view that shows the min/max configuration details in a horizontal
 * MvxRecyclerView and exposes its view model's Product and Storage as bindable properties. The
 * layout id goes to the base control in the constructor, and the FindAndConfigureControls override
 * locates and sets up the list. The external bindings pair each view model property name with the
 * event that reports its change.
 */
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Util;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductInventoryMinMaxConfigurationDetailsView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductInventoryMinMaxConfigurationDetailsView;

public class ProductInventoryMinMaxConfigurationDetailsControl : BaseBindableControl<ProductInventoryMinMaxConfigurationDetailsViewModel>
{
    MvxRecyclerView _recyclerView;

    public ProductInventoryMinMaxConfigurationDetailsControl(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.control_product_minmax_configuration_details)
    {

    }

    protected override void FindAndConfigureControls()
    {
        _recyclerView = Content.FindViewById<MvxRecyclerView>(Resource.Id.controlProductMinMaxConfigurationDetails_RecyclerViewProductMinMaxConfigurationDetails);

        // The false argument keeps the layout unreversed, so items run left to right in data
        // order.
        LinearLayoutManager layoutManager = new(Context, LinearLayoutManager.Horizontal, false);
        _recyclerView.SetLayoutManager(layoutManager);
    }

    #region PropertyBindings

    protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
    {
        List<TwoWayBindingPropertyChangedConfigurationModel> models =
        [
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(ViewModel.Product), () => ProductChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(ViewModel.Storage), () => StorageChanged, false),
        ];

        return models;
    }


    public event EventHandler ProductChanged;
    /// <summary>
    /// Holds no state of its own: reads and writes go straight to ViewModel, which must already be
    /// set.
    /// </summary>
    public ProductAutocompleteItemModel Product
    {
        get => ViewModel.Product;
        set => ViewModel.Product = value;
    }

    public event EventHandler StorageChanged;
    public StorageFullModel Storage
    {
        get => ViewModel.Storage;
        set => ViewModel.Storage = value;
    }

    #endregion
}
