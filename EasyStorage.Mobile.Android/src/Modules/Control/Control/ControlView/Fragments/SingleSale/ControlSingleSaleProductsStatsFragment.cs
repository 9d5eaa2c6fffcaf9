/*
 * Phone tab variant of the product stats list, shown as the second pager page (picks) of
 * ControlSingleSaleMainViewFragment; it adds nothing to the base, which inflates the stats layout.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale;

[MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.pager, 
    ActivityHostViewModelType = typeof(Core.Modules.Other.MainView.ViewModels.MainViewModel))]
[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.ControlSingleSaleProductsStatsFragment")]
public class ControlSingleSaleProductsStatsFragment : SaleProductsStatsListBaseFragment<ControlSingleSaleProductsStatsViewModel>
{
}
