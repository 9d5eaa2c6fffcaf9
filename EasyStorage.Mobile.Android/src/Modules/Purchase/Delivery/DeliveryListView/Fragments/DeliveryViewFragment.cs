/*
 * Shows a paged, filterable delivery list. View initialization, the refresh menu item and
 * throttled filter edits each request a full replace. Scrolling near the end of the list requests
 * an appended page. GetDeliveries lets only one fetch run at a time. Append requests that arrive
 * during a fetch are dropped. Replace requests that arrive during a fetch are remembered and run
 * once after it finishes.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryListView.Fragments
{
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(MainViewModel),
        FragmentContentId = Resource.Id.nav_host_fragment,
        IsCacheableFragment = true)]
    public class DeliveryViewFragment : FragmentBase<DeliveryViewModel>
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance of this fragment; it guards
        /// _fetchingDeliveries and _replacePending.
        /// </summary>
        private static readonly object Lock = new();

        private MvxRecyclerView _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;
        /// <summary>
        /// True while ViewModel.GetDeliveries is running; read and written only under Lock.
        /// </summary>
        private bool _fetchingDeliveries;
        /// <summary>
        /// Set when a replace request arrives during a fetch; several such requests collapse into a
        /// single rerun.
        /// </summary>
        private bool _replacePending;
        private EasyStorageEditText _filterTextEdit;
        private IObservable<global::System.Reactive.EventPattern<global::Android.Text.TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_delivery_view, null);
            SetTitle(Resource.String.deliveryCreate);

            return view;
        }

        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            return new(
                onCreateMenu: (menu, inflater) =>
                {
                    // Only action_refresh from this menu is handled below.
                    inflater.Inflate(Resource.Menu.menu_new, menu);
                },
                onItemSelected: item =>
                {
                    if (item.ItemId == Resource.Id.action_refresh)
                    {
                        // The keyboard is hidden before the list reloads.
                        ViewModel.HideKeyboard();
                        // Not awaited; the task is handed to LogExceptionIfAny together with the
                        // logger factory.
                        GetDeliveries(replace: true).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                        return true;
                    }

                    // Returning false leaves other menu items to other handlers.
                    return false;
                });
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            if (View != null)
            {
                // On re-initialization, the previous listener is removed from the previous
                // recycler view so scroll events do not reach two listeners.
                if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
                _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);
                // The first argument is half the page size using integer division, e.g. PageSize
                // 25 gives 12; the callback requests an appended page.
                _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () => { await GetDeliveries(replace: false); });
                if (_recyclerView != null)
                {
                    _recyclerView.AddOnScrollListener(_scrollListener);
                }

                _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filter_text_edit);
            }

            // This line sits outside the View null check, so with no View it wraps whatever
            // _filterTextEdit already holds.
            _filterTextChangedObservable = this.InitObservableFromEvent<global::Android.Text.TextChangedEventArgs, DeliveryViewModel>(_filterTextEdit, nameof(_filterTextEdit.TextChanged));
        }

        protected override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // The first load replaces the list.
            await GetDeliveries(replace: true);
        }

        protected override void OnStopRefactorInFuture()
        {
            // The view model is disposed every time the fragment stops.
            ViewModel.Dispose();
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Throttled filter edits reload the whole list on the main thread context.
            _filterTextChangedSubscription =
                _filterTextChangedObservable
                    .Throttle(UiConstants.DefaultFilterThrottle)
                    .ObserveOn(global::Android.App.Application.SynchronizationContext)
                    .SubscribeWhenChanged(async _ => await GetDeliveries(replace: true));
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        /// <summary>
        /// Example: an append is running and a filter edit calls GetDeliveries(true). That call
        /// only sets _replacePending. When the append ends, the flag is read and cleared, and one
        /// replace fetch runs.
        /// </summary>
        private async Task GetDeliveries(bool replace)
        {
            lock (Lock)
            {
                if (_fetchingDeliveries)
                {
                    // An append request during a fetch is simply dropped.
                    if (replace) _replacePending = true;
                    return;
                }
                _fetchingDeliveries = true;
            }

            // Copied from _replacePending under the lock, then acted on after the lock is
            // released.
            var rerunReplace = false;
            try
            {
                await ViewModel.GetDeliveries(replace);
            }
            finally
            {
                lock (Lock)
                {
                    // Cleared in finally, so a failing fetch does not block later ones. On an
                    // exception, the pending replace is cleared and the exception propagates past
                    // the rerun.
                    _fetchingDeliveries = false;
                    rerunReplace = _replacePending;
                    _replacePending = false;
                }
            }

            // The rerun goes through the same guard, so a replace arriving during it schedules yet
            // another rerun.
            if (rerunReplace) await GetDeliveries(true);
        }
    }
}
