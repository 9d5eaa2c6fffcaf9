/*
 * Products page of the delivery process view pager. Edits in its filter box, throttled and moved
 * onto the main thread context, ask the view model to request delivery products again. The
 * observable is created in InitializeChildViewsObsoleteInFuture and consumed in
 * ConfigureSubscriptionsObsoleteInFuture, so that call order is required. DisposeSubscriptions
 * releases the subscription.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryProcessView.Fragments
{
    [MvxViewPagerFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel), ViewPagerResourceId = Resource.Id.pager)]
    public class DeliveryProcessProductViewFragment : FragmentBase<DeliveryProcessProductViewModel>
    {
        /// <summary>
        /// Filter box whose text edits drive product reloads.
        /// </summary>
        private EasyStorageEditText _filterTextEdit;
        /// <summary>
        /// TextChanged stream for the filter box; null until InitializeChildViewsObsoleteInFuture
        /// runs.
        /// </summary>
        private IObservable<global::System.Reactive.EventPattern<global::Android.Text.TextChangedEventArgs>> _filterTextChangedObservable;
        /// <summary>
        /// Active subscription; DisposeIfNotNull tolerates disposal before it is created.
        /// </summary>
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_delivery_process_product_view, null);
            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            // No View null check here, so the fragment's view must already exist when this runs.
            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filter_text_edit);
            _filterTextChangedObservable = this.InitObservableFromEvent<global::Android.Text.TextChangedEventArgs, DeliveryProcessProductViewModel>(_filterTextEdit, nameof(_filterTextEdit.TextChanged));
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Throttle waits for a pause of UiConstants.DefaultFilterThrottle before forwarding
            // the latest edit, so a burst of keystrokes causes one request.
            _filterTextChangedSubscription =
                _filterTextChangedObservable
                    .Throttle(UiConstants.DefaultFilterThrottle)
                    .ObserveOn(global::Android.App.Application.SynchronizationContext)
                    .SubscribeWhenChanged(_ =>
                    {
                        // The request is started, not awaited; the handler returns a completed
                        // task at once, so the subscription never waits for products to load.
                        ViewModel.RequestDeliveryProducts();

                        return Task.CompletedTask;
                    });
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }
    }
}
