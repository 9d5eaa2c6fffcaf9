using System;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Text;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments;

[MvxFragmentPresentation(
    typeof(MainViewModel),
    2131231149,
    true)]
[Register("EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments.StoragesLocationsViewFragment")]
public class StoragesLocationsViewFragment : FragmentBase<StoragesLocationsViewModel>
{
    private static readonly object Lock = new();
    
    private MvxRecyclerView               _recyclerView;
    private RecyclerViewOnScrollListener  _scrollListener;
    private bool                          _fetchingLocations;
    private bool                          _reloadPending;

    private EasyStorageEditText                      _filterTextEdit;
    private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
    private IDisposable                              _filterTextChangedSubscription;

    protected override View InflateAndSetTitle()
    {
        return this.BindingInflate(Resource.Layout.Fragment_Storages_Locations_View, null);
    }

    protected override void InitializeChildViewsObsoleteInFuture()
    {
        if (View is not null)
        {
            if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
            _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.Locations_RecyclerView);
            _scrollListener = new RecyclerViewOnScrollListener(
                ViewModel.PageSize / 2,
                async () => await GetLocations());
            
            _recyclerView?.AddOnScrollListener(_scrollListener);
            
            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.Locations_Filter_EasyStorageEditText);
        }
        
        _filterTextChangedObservable = this
            .InitObservableFromEvent<TextChangedEventArgs, StoragesLocationsViewModel>(
                _filterTextEdit,
                nameof(EasyStorageEditText.TextChanged));
    }

    protected override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        _filterTextEdit.RequestFocus();
        
        await GetLocations(true);
    }

    protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
    {
        _filterTextChangedSubscription = _filterTextChangedObservable
            .Throttle(UiConstants.DefaultFilterThrottle)
            .ObserveOn(global::Android.App.Application.SynchronizationContext)
            .SubscribeWhenChanged(async _ => await GetLocations(true));
    }

    protected override void DisposeSubscriptions()
    {
        _filterTextChangedSubscription.DisposeIfNotNull();
    }

    private async Task GetLocations(bool replace = false)
    {
        lock (Lock)
        {
            if (_fetchingLocations)
            {
                _reloadPending |= replace;
                return;
            }
            _fetchingLocations = true;
        }
        
        await ViewModel.GetLocations(replace);
        if (ViewModel.Locations.Count == 1)
        {
            // Skip this location, if there is only one found
            // We suppose, user will search container in it
            ViewModel.HideKeyboard();
            ViewModel.Filter = string.Empty;
            await ViewModel.ShowLocation(ViewModel.Locations.First());
        }
        bool reload;
        lock (Lock)
        {
            _fetchingLocations = false;
            reload = _reloadPending;
            _reloadPending = false;
        }

        if (reload) await GetLocations(true);
    }
}
