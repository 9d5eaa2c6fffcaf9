/*
 * Abstract base for the single-sale product stats fragments; it only inflates and binds the
 * product stats layout, so its concrete subclasses differ just in view model and placement.
 */
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;

public abstract class SaleProductsStatsListBaseFragment<T> : FragmentBase<T> where T : ControlSingleSaleProductsStatsViewModel
{
    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.sale_control_product_stats_view, null);

        return view;
    }
}
