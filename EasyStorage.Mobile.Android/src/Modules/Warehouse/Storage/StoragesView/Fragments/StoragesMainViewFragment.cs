/*
 * Shows the Storages screen as two swipeable tabs, Locations and Containers, inside a fragment
 * hosted by the MainViewModel presentation. The layout is inflated with bindings and titled first.
 * The pager is then looked up in that view and given a caching adapter that builds each tab's
 * child fragment from its own view model request. The fragment's View must already exist when the
 * pager is looked up.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments;

/// <summary>
/// The true argument asks MvvmCross to add this fragment's transaction to the back stack.
/// </summary>
[MvxFragmentPresentation(
    typeof(MainViewModel),
    2131231149,
    true)]
[Register("EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StoragesView.Fragments.StoragesMainViewFragment")]
public class StoragesMainViewFragment : FragmentBase<StoragesMainViewModel>
{
    private ViewPager _pager;

    protected override View InflateAndSetTitle()
    {
        // Inflating without a parent lets the layout's bindings resolve against this fragment's
        // view model.
        var view = this.BindingInflate(Resource.Layout.Fragment_ViewPager_Tabs, null);
        
        SetTitle(Resource.String.Storages_Title);
        
        return view;
    }

    protected override void InitializeChildViewsObsoleteInFuture()
    {
        _pager = View.FindViewById<ViewPager>(Resource.Id.Page_ViewPager);
        // If the layout has no pager with this id, no tabs are created and nothing fails.
        if (_pager is not null)
        {
            // The list order is the tab order, and each title string is passed twice, for both of
            // the first two constructor arguments.
            var pages = new List<MvxViewPagerFragmentInfo>
            {
                new(GetString(Resource.String.StoragesView_LocationsTab_Title),
                    GetString(Resource.String.StoragesView_LocationsTab_Title),
                    typeof(StoragesLocationsViewFragment),
                    new MvxViewModelRequest(typeof(StoragesLocationsViewModel))),
                
                new(GetString(Resource.String.StoragesView_ContainersTab_Title),
                    GetString(Resource.String.StoragesView_ContainersTab_Title),
                    typeof(StoragesContainersViewFragment),
                    new MvxViewModelRequest(typeof(StoragesContainersViewModel)))
            };
            
            // The child fragment manager makes each tab fragment a nested child of this fragment.
            _pager.Adapter = new ChildCachingFragmentPagerAdapter<StoragesMainViewModel>(ViewModel, Activity, ChildFragmentManager, pages);
            // With two pages the limit is 2, so neither tab's fragment is torn down when switching
            // tabs.
            _pager.OffscreenPageLimit = pages.Count;
        }
    }
}
