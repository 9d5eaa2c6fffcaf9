using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Text;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Container;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments
{
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content,
        addToBackStack: true)]
    [Register("EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments.StoragesContainersViewFragment")]
    public class StoragesContainersViewFragment : FragmentBase<StoragesContainersViewModel>
    {
        private static readonly object Lock = new object();

        private MvvmCross.DroidX.RecyclerView.MvxRecyclerView _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;
        private bool _fetchingContainers;
        private bool _replacePending;

        private EasyStorageEditText _filterTextEdit;
        private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.storages_containers_view_fragment, null);

            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
            _recyclerView = View.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.recyclerView);

            _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () =>
            {
                await GetContainers();
            });

            _recyclerView?.AddOnScrollListener(_scrollListener);

            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filter_text_edit);

            _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, StoragesContainersViewModel>(_filterTextEdit, "TextChanged");
        }

        protected override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            _filterTextEdit.RequestFocus();
            await GetContainers(true);
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            _filterTextChangedSubscription = _filterTextChangedObservable
                .Throttle(UiConstants.DefaultFilterThrottle)
                .ObserveOn(Application.SynchronizationContext)
                .SubscribeWhenChanged(async _ =>
                {
                    await GetContainers(true);
                });
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        private async Task GetContainers(bool replace = false)
        {
            lock (Lock)
            {
                if (_fetchingContainers)
                {
                    _replacePending |= replace;
                    return;
                }

                _fetchingContainers = true;
            }

            await ViewModel.GetContainers(replace);

            if (ViewModel.Containers.Count == 1)
            {
                ViewModel.HideKeyboard();
                ViewModel.Filter = string.Empty;
                await ViewModel.ShowContainer(ViewModel.Containers.First());
            }

            bool rerun;
            lock (Lock)
            {
                _fetchingContainers = false;
                rerun = _replacePending;
                _replacePending = false;
            }

            if (rerun) await GetContainers(true);
        }
    }
}
