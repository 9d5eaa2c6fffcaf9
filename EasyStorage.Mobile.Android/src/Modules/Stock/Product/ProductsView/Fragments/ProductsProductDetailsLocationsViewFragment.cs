/*
 * Shows the locations page of the product details pager and reloads the product locations when the
 * filter text changes. The filter box's TextChanged event is turned into an observable when child
 * views are looked up. When subscriptions are configured, that observable is throttled and moved
 * to the UI synchronization context before it asks the view model to reload. The subscription
 * relies on InitializeChildViewsObsoleteInFuture having set the observable first, and
 * DisposeSubscriptions releases it.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Android.App;
using Android.Text;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments
{
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.ProductDetailsViewPager,
        ActivityHostViewModelType = typeof(MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments.ProductsProductDetailsLocationsViewFragment")]
    public class ProductsProductDetailsLocationsViewFragment : FragmentBase<ProductsProductDetailsLocationsViewModel>
    {
        private EasyStorageEditText _filterTextEdit;

        /// <summary>
        /// Built from the filter's TextChanged event; it stays unsubscribed until subscriptions are
        /// configured.
        /// </summary>
        private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.products_product_details_locations_view_fragment, null);

            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _filterTextEdit = this.View.FindViewById<EasyStorageEditText>(Resource.Id.FilterTextEdit);

            _filterTextChangedObservable =
                this.InitObservableFromEvent<TextChangedEventArgs, ProductsProductDetailsLocationsViewModel>(_filterTextEdit,
                    nameof(_filterTextEdit.TextChanged));
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Throttle forwards only the last change after typing pauses for
            // UiConstants.DefaultFilterThrottle, so a burst of keystrokes gives one reload, and
            // ObserveOn runs the reload on the Android main thread.
            _filterTextChangedSubscription = _filterTextChangedObservable.Throttle(UiConstants.DefaultFilterThrottle)
                .ObserveOn(Application.SynchronizationContext)
                .SubscribeWhenChanged(async _ => { await ViewModel.GetProductLocations(); });
        }

        protected override void DisposeSubscriptions()
        {
            // Releasing the subscription stops filter changes from triggering further reloads.
            _filterTextChangedSubscription.DisposeIfNotNull();
        }
    }
}
