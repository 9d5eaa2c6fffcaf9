/*
 * Full-view variant of the multi-pick containers list, placed into the
 * sale_control_containers_view_full_view container of ControlMultiPickMainViewFragment rather than
 * a pager tab; all behaviour comes from the base fragment.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;

[MvxFragmentPresentation(fragmentContentId: Resource.Id.sale_control_containers_view_full_view,
    fragmentHostViewType: typeof(ControlMultiPickMainViewFragment))]
[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickContainersListFullViewFragment")]
public class ControlMultiPickContainersListFullViewFragment : MultiPickContainersListViewBaseFragment<
    ControlMultiPickContainersListFullViewViewModel>
{
}
