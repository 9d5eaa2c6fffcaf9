/*
 * Android fragment that shows a list of free locations in a recycler view inside the main page's
 * content container and loads more items as the user scrolls. After the layout is bound,
 * InitializeChildViewsObsoleteInFuture finds the recycler view and attaches a scroll listener that
 * calls GetFreeLocations(false) each time it fires. Back presses are forwarded to the parent view
 * model.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using Android.Views;
using MvvmCross.Base;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_page, true)]
    [Register("EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView.Fragments.StorageInputControlContainerDetailsFreeLocationsViewFragment")]
    public class StorageInputControlContainerDetailsFreeLocationsViewFragment : FragmentBase<StorageInputControlContainerDetailsFreeLocationsViewModel>, IFragmentWithBackButtonImplementationBase
    {
        private MvxRecyclerView         _recyclerView;
        private RecyclerViewOnScrollListener _scrollListener;
        
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.StorageInputContainerDetailsFreeLocationsViewFragment, null);
            return view;
        }
        
        protected override void InitializeChildViewsObsoleteInFuture()
        {
            // Removes the listener from the previous recycler view first, so calling this method
            // again does not leave two listeners that both start a load.
            if (_scrollListener != null) _recyclerView?.RemoveOnScrollListener(_scrollListener);
            _recyclerView = View?.FindViewById<MvxRecyclerView>(Resource.Id.StorageInputContainerDetailsFreeLocationsV_RecyclerView);

            if (_recyclerView != null)
            {
                // The threshold is half a page: with a PageSize of 20, the listener receives 10.
                _scrollListener = new RecyclerViewOnScrollListener(ViewModel.PageSize / 2, async () =>
                {
                    await ViewModel.GetFreeLocations(false);
                });
                    
                _recyclerView.AddOnScrollListener(_scrollListener);
            }
        }

        public void BackPressed(Action backPressedActivityImpl)
        {
            ViewModel.ParentViewModel.OnBackPressed(backPressedActivityImpl);
        }
    }
}
