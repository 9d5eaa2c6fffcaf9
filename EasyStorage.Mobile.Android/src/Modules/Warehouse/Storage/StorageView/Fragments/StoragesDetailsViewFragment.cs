/*
 * Shows a storage's or warehouse's details and reloads its product locations when the view
 * initializes and again after the filter text changes. OnStart builds the filter text-change
 * observable, and ConfigureSubscriptions subscribes to it, so that subscription depends on OnStart
 * having run first. Every reload goes through GetLocationProducts, which merges overlapping
 * requests into a single follow-up fetch.
 */
using System.Reactive;
using System.Reactive.Linq;

using Android.Text;
using Android.Views;

using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Fragments;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageView.ViewModels;
using EasyStorage.Mobile.Resources;

using Humanizer;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
public class StoragesDetailsViewFragment : FragmentBase<StoragesStorageDetailsViewModel>, IFragmentWithBackButtonImplementationBase, ISupportDialogFragmentView
{
    private bool _fetchingProducts;
    private bool _reloadRequested;
    private EasyStorageEditText _filterTextEdit;

    private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
    private IDisposable _filterTextChangedSubscription;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);
        var view = this.BindingInflate(Resource.Layout.fragment_storages_details, null);

        // Inside a dialog the title is left unchanged, and only a standalone fragment sets its own
        // title.
        if (!IsVisibleInDialogFragment)
        {
            if (ViewModel.StorageType == StorageType.Warehouse) SetTitle(Resource.String.WarehouseInformation);
            else SetTitle(Resource.String.StorageInformation);
        }

        return view;
    }

    public override void OnStart()
    {
        base.OnStart();
        _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filterTextEdit);

        _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, StoragesStorageDetailsViewModel>(_filterTextEdit, nameof(_filterTextEdit.TextChanged));
    }

    protected override async Task InitializeView(bool isAlreadyInitialized)
    {
        await GetLocationProducts();
    }

    protected override void ConfigureSubscriptions(bool isAlreadyInitialized)
    {
        // Throttle emits only after the text has stayed unchanged for 500 ms, so typing "abc"
        // quickly triggers one reload rather than three.
        _filterTextChangedSubscription = _filterTextChangedObservable.Throttle(500.Milliseconds()).SubscribeWhenChanged(async _ =>
        {
            await GetLocationProducts();
        });
    }
    protected override void DisposeSubscriptions()
    {
        _filterTextChangedSubscription.DisposeIfNotNull();
    }


    /// <summary>
    /// Static, so every instance of this fragment shares this one lock.
    /// </summary>
    private static readonly object Lock = new();

    private async Task GetLocationProducts()
    {
        // A request that arrives while a fetch is running only sets _reloadRequested and returns.
        // Three filter changes during one fetch therefore cause just one extra fetch.
        lock (Lock)
        {
            if (!_fetchingProducts) _fetchingProducts = true;
            else
            {
                _reloadRequested = true;
                return;
            }
        }

        bool again;
        do
        {
            await ViewModel.GetProductLocations();

            // The flag is read and cleared, and _fetchingProducts is released, under the same
            // lock. This means a request arriving between those steps either sets the flag before
            // it is read or finds no fetch running and starts one itself.
            lock (Lock)
            {
                again = _reloadRequested;
                _reloadRequested = false;
                if (!again) _fetchingProducts = false;
            }
        } while (again);
    }

    public void BackPressed(Action backPressedActivityImpl)
    {
        ViewModel.OnBackPressed(backPressedActivityImpl);
    }

    public bool IsVisibleInDialogFragment { get; set; }
}
