/*
 * Shows one storage's details and reloads its product locations when the view first appears and
 * whenever the filter text changes. The filter box's TextChanged events are turned into an
 * observable, throttled and moved onto the UI thread. Each event then calls GetLocationProducts,
 * which asks the view model for fresh data. Only one fetch runs at a time, and any requests made
 * during a fetch are merged into a single follow-up fetch.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Text;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Fragments;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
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
    [Register("EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments.StorageDetailsViewFragment")]
    public class StorageDetailsViewFragment : FragmentBase<StorageDetailsViewModel>, IFragmentWithBackButtonImplementationBase, ISupportDialogFragmentView
    {
        /// <summary>
        /// Guards the two flags below. Because it is static, every instance of this fragment shares
        /// it.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// True while the fetch loop in GetLocationProducts is running.
        /// </summary>
        private bool _fetchingProducts;
        /// <summary>
        /// Set when a fetch is requested while one is already running, so the loop makes one more
        /// pass.
        /// </summary>
        private bool _reloadRequested;

        private EasyStorageEditText _filterTextEdit;
        private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.storage_details_view_fragment, null);

            // No page title is set when the fragment is hosted in a dialog fragment. Otherwise the
            // title depends on whether the storage is a warehouse.
            if (!IsVisibleInDialogFragment)
            {
                if (ViewModel.StorageType == global::EasyStorage.Common.Modules.Warehouse.Storage.StorageType.Warehouse)
                {
                    SetTitle(Resource.String.StorageDetailsViewFragment_WarehouseTitle);
                }
                else
                {
                    SetTitle(Resource.String.StorageDetailsViewFragment_StorageTitle);
                }
            }

            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filter_text_edit);

            // The observable is only subscribed in ConfigureSubscriptionsObsoleteInFuture, so this
            // method must run first.
            _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, StorageDetailsViewModel>(_filterTextEdit, "TextChanged");
        }

        protected override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Runs on every initialization, whether or not the view was already initialized.
            await GetLocationProducts();
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            _filterTextChangedSubscription = _filterTextChangedObservable
                .Throttle(UiConstants.DefaultFilterThrottle)
                .ObserveOn(Application.SynchronizationContext)
                .SubscribeWhenChanged(async _ =>
                {
                    await GetLocationProducts();
                });
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        private async Task GetLocationProducts()
        {
            lock (Lock)
            {
                // A fetch is already running, so the request is recorded and the method returns at
                // once; the running loop picks it up.
                if (_fetchingProducts)
                {
                    _reloadRequested = true;
                    return;
                }

                _fetchingProducts = true;
            }

            bool again;
            do
            {
                await ViewModel.GetProductLocations();

                // After each fetch the flag is read and cleared under the lock. For example, three
                // filter changes during one fetch set it three times but cause only one extra
                // pass. The busy flag is cleared in the same lock, so no request can slip in
                // between the check and the clear.
                lock (Lock)
                {
                    again = _reloadRequested;
                    _reloadRequested = false;
                    if (!again) _fetchingProducts = false;
                }
            } while (again);
        }

        #region ISupportDialogFragmentView

        public bool IsVisibleInDialogFragment { get; set; }

        #endregion


        #region IFragmentWithBackButtonImplementationBase

        public void BackPressed(Action backPressedActivityImpl)
        {
            ViewModel.OnBackPressed(backPressedActivityImpl);
        }

        #endregion
    }
}
