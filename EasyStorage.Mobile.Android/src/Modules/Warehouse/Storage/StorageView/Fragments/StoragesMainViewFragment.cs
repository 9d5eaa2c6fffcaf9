/*
 * Presents the storages screen inside the main view as a swipeable pager with two pages, locations
 * and containers. Each page is a child fragment with its own view model, built by the caching
 * pager adapter from a list of page descriptions.
 */
using Android.Views;

using AndroidX.ViewPager.Widget;

using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageView.ViewModels;
using EasyStorage.Mobile.Resources;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageView.Fragments;

[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
public class StoragesMainViewFragment : FragmentBase<StoragesMainViewModel>
{
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);
        var view = this.BindingInflate(Resource.Layout.fragment_storages_main_view, null);
        SetTitle(Resource.String.Storages);

        _pager = view.FindViewById<ViewPager>(Resource.Id.pager);

        // If the inflated layout has no pager view, the pages are not set up at all and only the
        // title is applied.
        if(_pager != null)
        {
            // Each entry gives the page title, the fragment type that renders the page, and the
            // view model request used to create that page's view model.
            var fragmentList = new List<MvxViewPagerFragmentInfo>
        {
            new (GetString(Resource.String.Locations)  , GetString(Resource.String.Locations), typeof(StoragesLocationsViewFragment), new MvxViewModelRequest(typeof(StoragesLocationsViewModel))),
            new (GetString(Resource.String.Containers), GetString(Resource.String.Containers), typeof(StoragesContainersViewFragment), new MvxViewModelRequest(typeof(StoragesContainersViewModel)))
        };

            // ChildFragmentManager makes the pages children of this fragment, and the adapter also
            // receives this fragment's view model.
            _pager.Adapter = new ChildCachingFragmentPagerAdapter<StoragesMainViewModel>(ViewModel, Activity, ChildFragmentManager, fragmentList);
            // The limit equals the page count of two, so the page that is not shown stays in
            // memory and is not rebuilt when the user switches tabs.
            _pager.OffscreenPageLimit = fragmentList.Count;
        }

        return view;
    }

    private ViewPager _pager;
}
