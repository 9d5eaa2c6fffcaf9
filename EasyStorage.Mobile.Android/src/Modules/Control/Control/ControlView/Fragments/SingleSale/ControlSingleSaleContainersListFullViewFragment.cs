/*
 * A fragment with no body of its own that shows the full-screen single-sale containers list inside
 * the single-sale main view fragment's frame; everything it does comes from the shared
 * sale-containers-list base fragment bound to the full-view view model.
 */
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.FullView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale
{
    /// <summary>
    /// On presentation, the back stack is popped up to and including the entry named by the empty
    /// string, and the fragment is then placed into the host fragment's frame layout.
    /// </summary>
    [MvxFragmentPresentation(
        fragmentContentId: Resource.Id.frameLayoutIdControlSingleSaleFullView,
        fragmentHostViewType: typeof(ControlSingleSaleMainViewFragment),
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive)]

    public class ControlSingleSaleContainersListFullViewFragment : SaleContainersListViewBaseFragment<ControlSingleSaleContainersListFullViewViewModel>
    {
    }
}
