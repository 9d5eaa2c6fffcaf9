/*
 * Concrete tab fragment for the multi-pick containers list, shown as a page of the pager with id
 * pager inside the activity that hosts MainViewModel; its layout and refresh menu come from
 * MultiPickContainersListViewBaseFragment.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;

[MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.pager, 
    ActivityHostViewModelType = typeof(Core.Modules.Other.MainView.ViewModels.MainViewModel))]
[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickContainersListFragment")]
public class ControlMultiPickContainersListFragment : MultiPickContainersListViewBaseFragment<ControlMultiPickContainersListViewModel>
{
}
