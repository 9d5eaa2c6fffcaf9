/*
 * Full-view variant of the single-sale product form, placed into the
 * sale_control_product_form_full_view container of ControlSingleSaleMainViewFragment on tablets;
 * field lookup, locking, focus and validation all come from
 * SaleControlProductFormViewBaseFragment.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.FullView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale;

[MvxFragmentPresentation(fragmentContentId: Resource.Id.sale_control_product_form_full_view,
    fragmentHostViewType: typeof(ControlSingleSaleMainViewFragment))]
[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.ControlSingleSaleProductFormFullViewViewFragment")]
public class ControlSingleSaleProductFormFullViewViewFragment : SaleControlProductFormViewBaseFragment<
    ControlSingleSaleProductFormFullViewViewModel>
{
}
