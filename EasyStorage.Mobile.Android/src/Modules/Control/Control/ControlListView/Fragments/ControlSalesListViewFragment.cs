/*
 * Shows a list of control sales orders that is reloaded in three ways and extended in one. The
 * initial load, the refresh menu item and each throttled change of the filter text call the view
 * model's GetSales with replace set to true. Scrolling the recycler view past the listener's
 * threshold calls it with replace false instead. FindAndConfigureControls builds the filter
 * observable that ConfigureSubscriptions subscribes to, so it must run first, and
 * DisposeSubscriptions releases that subscription.
 */
using System.Reactive;
using System.Reactive.Linq;
using Android.Runtime;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlListView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using static EasyStorage.Mobile.Android.Infrastructure.Consts.UiConstants;
using static EasyStorage.Mobile.Android.Infrastructure.Extensions.FragmentExtensions;
using static EasyStorage.Mobile.Android.Infrastructure.Extensions.ObservableExtensions;
using static EasyStorage.Mobile.Core.Infrastructure.Extensions.ObjectExtensions;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlListView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.Main_ContentFrame, true)]
    [Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.ControlSalesListViewFragment")]
    public class ControlSalesListViewFragment : FragmentBase<ControlSalesListViewModel>
    {
        private MvxRecyclerView _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;
        private EasyStorageEditText _filterTextEdit;

        private IObservable<EventPattern<global::Android.Text.TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            return new(
                (menu, inflater) =>
                {
                    inflater.Inflate(Resource.Menu.refresh_menu, menu);
                },
                item =>
                {
                    if (item.ItemId == Resource.Id.menu_refresh)
                    {
                        var viewModel = ViewModel;
                        // Hides the keyboard, then starts a full reload without awaiting it; any
                        // exception is passed to LogExceptionIfAny with the logger factory rather
                        // than thrown here.
                        viewModel.HideKeyboard();
                        GetSales(true).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                        return true;
                    }

                    return false;
                });
        }

        protected override global::Android.Views.View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.control_salesorders_list_view, null);
            SetTitle(Resource.String.app_control_sales_page_title);

            return view;
        }

        protected override void FindAndConfigureControls()
        {
            if (View is not null)
            {
                //Get recycler view from layout
                _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.cvwControlSalesOrdersControl);

                //Set recycler view scroll listener to control loading data in lazy load pattern
                _scrollListener = new(ViewModel.PageSize / 2, async () => await GetSales(false));
                _recyclerView?.AddOnScrollListener(_scrollListener);

                //Get filter text edit reference
                _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.controlSalesFilterTextEditView);
            }

            //Map observers for edit text watcher
            _filterTextChangedObservable = this.InitObservableFromEvent<global::Android.Text.TextChangedEventArgs, ControlSalesListViewModel>(_filterTextEdit, "TextChanged");
        }

        protected override void ConfigureSubscriptions()
        {
            // Throttle waits until the text has stopped changing for DefaultFilterThrottle before
            // passing on the latest change, so typing a word produces one reload instead of one
            // per keystroke. ObserveOn moves the callback onto the Android main synchronization
            // context before GetSales runs.
            _filterTextChangedSubscription = _filterTextChangedObservable.Throttle(DefaultFilterThrottle).ObserveOn(global::Android.App.Application.SynchronizationContext).SubscribeWhenChanged(async _ =>
            {
                await GetSales(true);
            });
        }

        protected override async Task InitializeView()
        {
            // The first load passes replace true, the same as a refresh.
            await GetSales(true);
        }

        protected override void DisposeSubscriptions()
        {
            _filterTextChangedSubscription.DisposeIfNotNull();
        }

        private async Task GetSales(bool replace)
        {
            await ViewModel.GetSales(replace);
        }
    }
}
