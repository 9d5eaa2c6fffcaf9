/*
 * Shows the paged list of handled stocktake products on one page of the stocktake process pager
 * and keeps it loaded through the view model. Four triggers call GetStocktakeProducts: the first
 * view initialization, the refresh menu item, the filter box once typing pauses, and scrolling
 * near the end of the list. All of them except scrolling ask for a replacing fetch.
 * GetStocktakeProducts lets only one fetch run at a time, drops overlapping append requests, and
 * folds overlapping replace requests into a single follow-up fetch. The filter subscription reads
 * the observable built when child views are initialized, so it depends on that step having run
 * first.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using static Android.Views.ViewGroup;
using static MvvmCross.Platforms.Android.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using R = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Stocktake.StocktakeProcessView.Fragments
{
    /// <summary>
    /// Represents the view fragment to display stocktake handled products.
    /// </summary>
    /// <seealso cref="FragmentBase{StocktakeHandledProductsViewModel}" />
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = R.Id.vp_StocktakeProcessView, ActivityHostViewModelType = typeof(MainViewModel))]
    public class StocktakeHandledProductsViewFragment : FragmentBase<StocktakeHandledProductsViewModel>
    {
        /// <summary>
        /// The recycler view.
        /// </summary>
        private MvxRecyclerView _recyclerView;

        /// <summary>
        /// The recycler view on scroll listener.
        /// </summary>
        private RecyclerViewOnScrollListener _scrollListener;

        /// <summary>
        /// Flag determining whether the stocktakes are currently being fetched.
        /// </summary>
        private bool _fetchingStocktakes;

        /// <summary>
        /// Flag determining whether a replacing fetch was requested while another fetch was running.
        /// </summary>
        private bool _replaceFetchPending;

        /// <summary>
        /// The filter text edit.
        /// </summary>
        private EasyStorageEditText _filterTextEdit;

        /// <summary>
        /// The filter text changed observable.
        /// </summary>
        private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;

        /// <summary>
        /// The filter text changed subscription.
        /// </summary>
        private IDisposable _filterTextChangedSubscription;

        /// <inheritdoc />
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(R.Layout.stocktake_handled_products_view, null);

            SetTitle(R.String.stocktakes_list_title);

            return view;
        }

        /// <inheritdoc />
        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu() => new EasyStorageMenuConfiguration(
            (menu, inflater) => { inflater.Inflate(R.Menu.stocktake_product_details_menu, menu); },
            (item) =>
            {
                // Returns true only for the refresh item, telling Android the selection was
                // handled; any other item returns false so other handlers can process it.
                if (item.ItemId == Resource.Id.MENU_RefreshStocktakeProducts)
                {
                    ViewModel.HideKeyboard();
                    // Starts a replacing fetch without awaiting it; the task goes to
                    // LogExceptionIfAny with the logger factory instead.
                    GetStocktakeProducts(true).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                    return true;
                }

                return false;
            }
        );

        /// <inheritdoc />
        protected override void InitializeChildViewsObsoleteInFuture()
        {
            // On a repeated call, detaches the old listener from the previously found recycler
            // view before both are replaced, so listeners don't stack up.
            if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
            _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.rv_RecyclerView);
            // The first argument is half the page size, e.g. 10 for a page size of 20; the
            // callback asks for an appending fetch (replace false), not a replacing one.
            _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () =>  await GetStocktakeProducts(false));
            _recyclerView?.AddOnScrollListener(_scrollListener);
            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.acfv_Filter);
            // Wraps the filter box's TextChanged event in an observable that
            // ConfigureSubscriptionsObsoleteInFuture subscribes to.
            _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, StocktakeHandledProductsViewModel>(_filterTextEdit, nameof(EasyStorageEditText.TextChanged));
        }

        /// <inheritdoc />
        protected override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // The initial load always replaces whatever the list holds.
            await GetStocktakeProducts(true);
        }

        /// <inheritdoc />
        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Throttle waits until typing has paused for DefaultFilterThrottle before passing on
            // the latest change, and ObserveOn moves the resulting fetch back onto the Android UI
            // thread.
            _filterTextChangedSubscription = _filterTextChangedObservable
                .Throttle(UiConstants.DefaultFilterThrottle)
                .ObserveOn(Application.SynchronizationContext)
                .SubscribeWhenChanged(async _ => await GetStocktakeProducts(true));
        }

        /// <inheritdoc />
        protected override void DisposeSubscriptions()
        {
            // Ends the filter subscription so throttled text changes stop triggering fetches.
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        /// <summary>
        /// Gets the stocktake products asynchronously.
        /// <param name="replace">Flag indicating whether the products should replace the existing ones.</param>
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        private async Task GetStocktakeProducts(bool replace)
        {
            // The lock is static, so these checks are serialized across every instance of this
            // fragment, although the two flags belong to each instance.
            lock (Lock)
            {
                if (!_fetchingStocktakes)
                    _fetchingStocktakes = true;
                else
                {
                    // A replace request that arrives mid-fetch is remembered; an append request is
                    // simply dropped, so scroll events during a running fetch load nothing extra.
                    if (replace)
                        _replaceFetchPending = true;
                    return;
                }
            }

            try
            {
                await ViewModel.GetStocktakeProducts(replace);
            }
            finally
            {
                // Clearing the busy flag in finally keeps a failed fetch from blocking every later
                // one.
                lock (Lock)
                {
                    _fetchingStocktakes = false;
                }
            }

            bool fetchAgain;
            lock (Lock)
            {
                // Reads and clears the pending flag in one locked step, so several replace
                // requests made during one fetch, say two filter changes and a refresh, produce
                // exactly one follow-up fetch.
                fetchAgain = _replaceFetchPending;
                _replaceFetchPending = false;
            }

            // The follow-up is itself a replacing fetch and passes through the same guard, so a
            // replace requested during it chains another round. If ViewModel.GetStocktakeProducts
            // throws, execution never reaches this point and the pending flag stays set until a
            // later fetch reads it.
            if (fetchAgain)
                await GetStocktakeProducts(true);
        }

        /// <summary>
        /// The lock object.
        /// </summary>
        private static readonly object Lock = new object();
    }
}
