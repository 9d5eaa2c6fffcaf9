/*
 * A fragment with no body of its own that shows the single-sale containers list as a page of the
 * main activity's view pager; all of its behaviour comes from the shared sale-containers-list base
 * fragment bound to the tab view model.
 */
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale
{
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    public class ControlSingleSaleContainersListFragment : SaleContainersListViewBaseFragment<ControlSingleSaleContainersListViewModel>
    {
    }
}
