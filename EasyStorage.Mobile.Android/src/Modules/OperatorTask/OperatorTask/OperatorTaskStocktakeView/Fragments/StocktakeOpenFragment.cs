/*
 * Hosts the stocktake-open screen as a view pager whose second tab exists only while the view
 * model reports a bulk location. The pager starts with a single storage page. A watcher on
 * ViewModel.Location adds the containers-list page when a bulk location is selected and removes it
 * otherwise. A messenger subscription returns the pager to the first page whenever a
 * StocktakeContainerSelected message arrives. The toolbar title follows the page being scrolled,
 * and back presses are handed to the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;

using AndroidX.ViewPager.Widget;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Models;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using System.Collections.Generic;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Fragments
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel), FragmentContentId = Resource.Id.mainContent, AddToBackStack = true)]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskStocktakeView.Fragments.StocktakeOpenFragment")]
    public class StocktakeOpenFragment : FragmentBase<StocktakeOpenViewModel>, ViewPager.IOnPageChangeListener, IFragmentWithBackButtonImplementationBase
    {
        private ViewPager _pager;
        private TabVisibilityControlledPagerAdapter<StocktakeOpenViewModel> _pagerAdapter;

        /// <summary>
        /// Token for the messenger subscription; disposing it in DisposeSubscriptions stops
        /// StocktakeContainerSelected messages from reaching this fragment.
        /// </summary>
        private MvxSubscriptionToken _onStocktakeContainerSelected;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.StocktakeOpenFragment, null);
            SetTitle(Resource.String.stocktake_title);

            _pager = view.FindViewById<ViewPager>(Resource.Id.stocktakeOpenViewPagerFragment);

            if (_pager is not null)
            {
                var pageList = new List<MvxViewPagerFragmentInfo>
                {
                    new(GetString(Resource.String.storage), GetString(Resource.String.storage), typeof(StocktakeOpenStorageFragment), new MvxViewModelRequest(typeof(StocktakeOpenStorageViewModel)))
                };

                // The adapter also gets the tab layout id; later page additions and removals all
                // go through this adapter.
                _pagerAdapter = new TabVisibilityControlledPagerAdapter<StocktakeOpenViewModel>(ViewModel, Activity, ChildFragmentManager, pageList, _pager, Resource.Id.stocktakeOpenTabLayout);

                _pager.Adapter = _pagerAdapter;
                _pager.AddOnPageChangeListener(this);
                _pager.SetCurrentItem(0, true);
                // Taken from the initial list, so the limit is 1 here and is not raised when the
                // containers page is added later.
                _pager.OffscreenPageLimit = pageList.Count;
            }

            return view;
        }

        protected override void SetupPropertyWatchers()
        {
            WatchLocationChange();
        }

        private void WatchLocationChange()
        {
            ViewModel.WatchProperty(nameof(ViewModel.Location), () =>
            {
                if (ViewModel.IsBulkLocationSelected())
                {
                    // The location id is copied into the shared stocktake model before the
                    // containers page is added for it.
                    ViewModel.StocktakeOpenModel.StocktakeOpenProvidedLocationId = ViewModel.Location.Id;
                    // The count checks keep the pager at one or two pages. The containers page is
                    // added only while the storage page is alone, so selecting another bulk
                    // location does not add it twice. It is removed only when exactly two pages
                    // exist.
                    if (_pagerAdapter.FragmentsInfo.Count == 1)
                        _pagerAdapter.AddFragmentAtTheEnd(new(GetString(Resource.String.containers), GetString(Resource.String.containers), typeof(StocktakeOpenContainersListFragment), new MvxViewModelRequest(typeof(StocktakeOpenContainersListViewModel))));
                }
                else if(_pagerAdapter.FragmentsInfo.Count == 2)
                {
                    _pagerAdapter.RemoveFragmentFromTheEnd();
                }
            });

        }

        #region Subscriptions

        protected override void ConfigureSubscriptions()
        {
            _onStocktakeContainerSelected = ServiceLocator.Messenger.Subscribe<StocktakeContainerSelected>(_ =>
            {
                // Any selected container sends the user back to the storage page, with animation.
                _pager.SetCurrentItem(0, true);
            });
        }

        protected override void DisposeSubscriptions()
        {
            _onStocktakeContainerSelected.DisposeIfNotNull();
        }

        #endregion

        public void BackPressed(System.Action backPressedActivityImpl)
        {
            ViewModel.OnOperatorTaskBackPressed(backPressedActivityImpl);
        }

        public void OnPageScrollStateChanged(int state) { }

        /// <summary>
        /// Runs on every scroll callback, so the title switches as soon as a page starts scrolling
        /// into place. Position 0 shows the storage title and 1 the containers title; any other
        /// position leaves the title unchanged.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            if (position == 0)
            {
                SetTitle(Resource.String.storage);
            }
            else if (position == 1)
            {
                SetTitle(Resource.String.containers);
            }
        }

        public void OnPageSelected(int position) { }
    }
}
