/*
 * Shows the containers at the chosen stocktake location as one page of a view pager. It appends
 * further results as the list scrolls and reloads the whole list when the filter text changes.
 * FindAndConfigureControls builds the scroll listener and the text-changed observable,
 * ConfigureSubscriptions subscribes to that observable, and DisposeSubscriptions releases the
 * subscription. Both loading paths call ViewModel.GetContainersOnLocation and differ only in the
 * replace flag.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;

using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;

using System.Reactive;
using System;
using System.Reactive.Linq;
using Android.Text;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Fragments
{
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.stocktakeOpenViewPagerFragment, ActivityHostViewModelType = typeof(MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskStocktakeView.Fragments.StocktakeOpenContainersListFragment")]
    public class StocktakeOpenContainersListFragment : FragmentBase<StocktakeOpenContainersListViewModel>
    {
        private MvxRecyclerView _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;

        private EasyStorageEditText _filterTextEdit;
        private IObservable<EventPattern<TextChangedEventArgs>> _filterTextChangedObservable;
        private IDisposable _filterTextChangedSubscription;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.StocktakeOpenContainersListFragment, null);
            SetTitle(Resource.String.stocktake_title);
            return view;
        }

        protected override void FindAndConfigureControls()
        {
            _recyclerView = View.FindViewById<MvxRecyclerView>(Resource.Id.rvStocktakeListItems);
            // The listener gets half the view model's page size (a PageSize of 20 gives 10) and a
            // callback that calls GetContainersOnLocation with replace: false, so fetched
            // containers are added to the current list rather than replacing it.
            _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () => await ViewModel.GetContainersOnLocation(replace: false));
            // Null-conditional: if the layout has no recycler view with this id, no listener is
            // added and scrolling never loads more results.
            _recyclerView?.AddOnScrollListener(_scrollListener);

            _filterTextEdit = View.FindViewById<EasyStorageEditText>(Resource.Id.etStocktakeContainersFilter);

            // The observable is only created here; ConfigureSubscriptions subscribes to it, so it
            // must exist before that method runs.
            _filterTextChangedObservable = this.InitObservableFromEvent<TextChangedEventArgs, StocktakeOpenContainersListViewModel>(_filterTextEdit, nameof(_filterTextEdit.TextChanged));
        }

        protected override void ConfigureSubscriptions()
        {
            // Throttle passes on only the latest text change after a pause of
            // UiConstants.DefaultFilterThrottle, and ObserveOn returns it to the Android UI
            // context before the reload. The reload uses replace: true, so the filtered result
            // replaces the whole list instead of appending a page.
            _filterTextChangedSubscription = _filterTextChangedObservable.Throttle(UiConstants.DefaultFilterThrottle).ObserveOn(Application.SynchronizationContext).SubscribeWhenChanged(async _ => await ViewModel.GetContainersOnLocation(replace: true));
        }

        protected override void DisposeSubscriptions()
        {
            // Tolerates a subscription that was never created.
            _filterTextChangedSubscription.DisposeIfNotNull();
        }
    }
}
