/*
 * Phone tab for the multi-pick sales list. The bound layout comes from
 * MultiPickSalesListViewBaseFragment; this class only fixes the view model type.
 */
using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick
{
    /// <summary>
    /// The fragment is presented as a viewpager page under the MainViewModel host. It is the first
    /// tab, index 0, titled with the salesContainers string, in the phone pager of
    /// ControlMultiPickMainViewFragment. Register gives the Java-visible class name.
    /// </summary>
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.viewpager, ActivityHostViewModelType = typeof(MainViewModel))]
	[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickSalesListViewFragment")]
    public class ControlMultiPickSalesListViewFragment : MultiPickSalesListViewBaseFragment<ControlMultiPickSalesListViewModel>
    {
    }
}
