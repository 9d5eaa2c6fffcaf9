using System.Reactive;
using System.Reactive.Linq;

using Android.Text;
using Android.Views;

using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageView.ViewModels;
using EasyStorage.Mobile.Resources;

using Humanizer;

using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
public class StoragesLocationsViewFragment : FragmentBase<StoragesLocationsViewModel>
{
    private MvxRecyclerView _recyclerView;
    private RecyclerViewOnScrollListener _scrollListener;
    private bool _fetchingLocations;
    private bool _reloadPending;
    private EasyStorageEditText _filterTextEdit;

    private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
    private IDisposable _filterTextChangedSubscription;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);
        var view = this.BindingInflate(Resource.Layout.fragment_storages_locations, null);

        return view;
    }


    public override void OnStart()
    {
        base.OnStart();

        if (View != null)
        {
            _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
            _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () =>
            {
                await GetLocations();
                return;
            });
            _recyclerView?.AddOnScrollListener(_scrollListener);
            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filterTextEdit);
        }

        _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, StoragesLocationsViewModel>(_filterTextEdit, nameof(_filterTextEdit.TextChanged));
    }

    protected override async Task InitializeView(bool isAlreadyInitialized)  
    {
        _filterTextEdit.RequestFocus();

        await GetLocations(true);
    }

    protected override void ConfigureSubscriptions(bool isAlreadyInitialized)
    {
        _filterTextChangedSubscription = _filterTextChangedObservable.Throttle(500.Milliseconds()).SubscribeWhenChanged(async _ =>
        {
            await GetLocations(true);
        });
    }
    protected override void DisposeSubscriptions()
    {
        _filterTextChangedSubscription.DisposeIfNotNull();
    }



    private static readonly object Lock = new();
    private async Task GetLocations(bool replace = false)
    {
        lock (Lock)
        {
            if (!_fetchingLocations) _fetchingLocations = true;
            else { _reloadPending |= replace; return; }
        }

        await ViewModel.GetLocations(replace);

        if (ViewModel.Locations.Count == 1)
        {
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
