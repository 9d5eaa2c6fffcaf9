/*
 * Shows the quick actions list inside the main activity's navigation host. A filter text box
 * reloads the view model's data once typing pauses. A storage info callback opens a storage
 * details dialog for a basket item. InitializeChildViewsObsoleteInFuture must run before
 * ConfigureSubscriptionsObsoleteInFuture, because the subscription is built on the observable
 * created there. The subscription lives until DisposeSubscriptions releases it.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Other.QuickActionsView.Fragments
{
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(MainViewModel),
        FragmentContentId = Resource.Id.nav_host_fragment,
        IsCacheableFragment = true)]
    public class QuickActionsViewFragment : FragmentBase<QuickActionsViewModel>
    {
        /// <summary>
        /// Filter box looked up in InitializeChildViewsObsoleteInFuture; it also receives focus
        /// when the view is initialized.
        /// </summary>
        private EasyStorageEditText _filterTextEdit;
        /// <summary>
        /// Stream of the filter box's TextChanged events; it stays null until
        /// InitializeChildViewsObsoleteInFuture runs, and ConfigureSubscriptionsObsoleteInFuture
        /// dereferences it.
        /// </summary>
        private IObservable<global::System.Reactive.EventPattern<global::Android.Text.TextChangedEventArgs>> _filterTextChangedObservable;
        /// <summary>
        /// Active filter subscription; DisposeIfNotNull lets DisposeSubscriptions run even if it
        /// was never created.
        /// </summary>
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            // Binding inflation attaches the layout's MvvmCross bindings to ViewModel; no title is
            // set for this screen.
            var view = this.BindingInflate(Resource.Layout.fragment_quick_actions_view, null);
            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.filter_text_edit);
            _filterTextChangedObservable = this.InitObservableFromEvent<global::Android.Text.TextChangedEventArgs, QuickActionsViewModel>(_filterTextEdit, nameof(_filterTextEdit.TextChanged));

            var recyclerView = View.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.quickActions);
            // Adds a vertical divider between list rows.
            recyclerView.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));

            // The view model calls this delegate with the clicked BasketItemViewModel to open the
            // storage details dialog.
            ViewModel.StorageInfoHandler = ViewModel_StorageInfoClicked;
        }

        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // The boolean result of RequestFocus is discarded; focusing the filter box lets input
            // go straight into it when the view is shown.
            _ = _filterTextEdit.RequestFocus();
            
            return Task.CompletedTask;
        }

        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Throttle forwards an edit only after the text has been still for
            // UiConstants.DefaultFilterThrottle. For example, typing three characters quickly
            // triggers one reload, not three. ObserveOn then moves the reload onto the
            // application's main thread context.
            _filterTextChangedSubscription =
                _filterTextChangedObservable
                    .Throttle(UiConstants.DefaultFilterThrottle)
                    .ObserveOn(global::Android.App.Application.SynchronizationContext)
                    .SubscribeWhenChanged(async e =>
                    {
                        await ViewModel.GetData();
                    });
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        /// <summary>
        /// Runs as a plain callback, hence async void. It resolves the dialog service and the
        /// current top activity. It then builds a standalone StorageDetailsViewModel from the
        /// basket's container data and shows it in an OK dialog.
        /// </summary>
        private async void ViewModel_StorageInfoClicked(BasketItemViewModel basketItemViewModel)
        {
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            var contextService = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            // The top activity can be null; in that case the click is ignored and no dialog
            // appears.
            global::Android.App.Activity topActivity = contextService.Activity;

            if (topActivity != null)
            {
                // The details view model is created directly instead of through navigation, so
                // Prepare must be called by hand before the fragment binds. It shares this view
                // model's aggregated service.
                var viewModel = new StorageDetailsViewModel(ViewModel.BaseClassAggregatedService);
                viewModel.Prepare(new()
                {
                    Id = basketItemViewModel.Basket.ContainerId,
                    StorageType = basketItemViewModel.Basket.StorageTypeId,
                    ContainerBarcode = basketItemViewModel.Basket.Barcode,
                    LocationBarcode = basketItemViewModel.Basket.LocationBarcode,
                    IsLocked = false
                });

                // IsVisibleInDialogFragment tells the details fragment that it is hosted inside a
                // dialog.
                var view = new StorageDetailsViewFragment
                {
                    DataContext = viewModel,
                    IsVisibleInDialogFragment = true
                };

                // The OK action does nothing extra; the using declaration disposes the dialog when
                // this method ends.
                using var dialog = await dialogService.CreateDialogWithFragmentOk(
                    dialogId: "StorageInfoOnQuickActionDialog",
                    fragment: view,
                    actionOk: _ => Task.CompletedTask,
                    options: new()
                    {
                        FocusHandledByContentControls = true
                    });

                // Show returns a task whose result is another task; awaiting both keeps the dialog
                // undisposed until the inner task completes.
                await await dialog.Show();
            }
        }
    }
}
