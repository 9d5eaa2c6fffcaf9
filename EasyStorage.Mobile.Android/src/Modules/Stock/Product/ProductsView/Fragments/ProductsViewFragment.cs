/*
 * Lists products in a recycler view with paging on scroll, a throttled text filter and a refresh
 * menu item. Every path that loads data goes through GetProducts, which lets only one load run at
 * a time: a replacing load asked for while another runs is remembered and rerun once the current
 * one ends, while a non-replacing load in that situation is dropped. When a load leaves exactly
 * one product, the filter is cleared and that product is opened directly. The first replacing load
 * runs during view initialization.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Views;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Android;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_view_fragment_container, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, false, null, "", MvxPopBackStack.Inclusive)]
    [Register("EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments.ProductsViewFragment")]
    public class ProductsViewFragment : FragmentBase<ProductsViewModel>
    {
        private MvxRecyclerView _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;

        /// <summary>
        /// The lock is static, so every instance of this fragment shares it, while the two flags it
        /// guards belong to each instance.
        /// </summary>
        private static readonly object Lock = new();

        /// <summary>
        /// True while a load runs; _replacePending records that a replacing load was requested
        /// during that time.
        /// </summary>
        private bool _fetchingProducts;
        private bool _replacePending;

        private ProductAutocompleteControl _filterTextEdit;

        private IObservable<EventPattern<EventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.products_view_fragment, null);

            SetTitle(Resource.String.products_title);

            return view;
        }

        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            return new EasyStorageMenuConfiguration(
                (menu, inflater) => { inflater.Inflate(Resource.Menu.refresh_menu, menu); },
                item =>
                {
                    switch (item.ItemId)
                    {
                        case Resource.Id.refresh_menu_item:
                            // The refresh task is not awaited; it is handed to LogExceptionIfAny
                            // with the logger factory so its exceptions are logged.
                            ViewModel.HideKeyboard();
                            GetProducts(true).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                            return true;
                        default:
                            return false;
                    }
                });
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            // A listener from an earlier pass is detached from the old recycler view first, so
            // repeated initialization does not leave two listeners firing page loads.
            if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
            _recyclerView = this.View.FindViewById<MvxRecyclerView>(Resource.Id.produtsListView);
            // The listener gets half the view model's page size, e.g. 10 for a page size of 20,
            // and its callback asks for a load with replace false.
            _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () => await GetProducts(false));
            _recyclerView?.AddOnScrollListener(_scrollListener);

            _filterTextEdit = this.View.FindViewById<ProductAutocompleteControl>(Resource.Id.FilterTextEdit);

            if (_filterTextEdit != null)
            {
                // Autocomplete is turned off so the control acts as a filter box whose
                // ProductTextChanged event feeds the filter observable.
                _filterTextEdit.AutoCompleteDisabled = true;
                _filterTextChangedObservable = this.InitObservableFromEvent<EventArgs, ProductsViewModel>(_filterTextEdit, nameof(_filterTextEdit.ProductTextChanged));
            }
        }

        protected override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // The initial load always replaces the list, even when the view was already
            // initialized.
            await GetProducts(true);
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            _filterTextChangedSubscription = _filterTextChangedObservable.Throttle(UiConstants.DefaultFilterThrottle)
                .ObserveOn(Application.SynchronizationContext)
                .Subscribe(async _ =>
                {
                    // A null text keeps the previous filter, but a replacing load still runs.
                    var text = _filterTextEdit.ProductText;

                    if (text != null)
                    {
                        ViewModel.Filter = text;
                    }
                    
                    await GetProducts(true);
                });
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        /// <summary>
        /// Runs the view model's load with the replace flag passed through, guarded so only one
        /// load is active; the default is false.
        /// </summary>
        private async Task GetProducts(bool replace = false)
        {
            lock (Lock)
            {
                if (!_fetchingProducts)
                {
                    _fetchingProducts = true;
                }
                else
                {
                    // Example: a filter change arrives while a scroll load runs; replace is true,
                    // so the flag is set and this call returns at once, and the scroll load reruns
                    // it when it ends. A scroll call with replace false is simply dropped.
                    if (replace) _replacePending = true;
                    return;
                }
            }

            var rerunReplace = false;
            try
            {
                await ViewModel.GetProducts(replace);

                // With exactly one match the keyboard is hidden, the filter emptied and the
                // product opened; with zero or several matches the list stays shown.
                if (ViewModel.Products.Count == 1)
                {
                    ViewModel.HideKeyboard();
                    ViewModel.Filter = string.Empty;
                    await ViewModel.ShowProduct(ViewModel.Products.First());
                }
            }
            finally
            {
                // Resetting in finally releases the guard even when the load throws, and reading
                // and clearing the pending flag under the same lock means no request set in
                // between is lost.
                lock (Lock)
                {
                    _fetchingProducts = false;
                    rerunReplace = _replacePending;
                    _replacePending = false;
                }
            }

            // The rerun starts after the guard is cleared, so it can take the guard itself;
            // requests arriving during it chain the same way.
            if (rerunReplace) await GetProducts(true);
        }
    }
}
