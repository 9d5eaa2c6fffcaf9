using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick
{
    [MvxFragmentPresentation(fragmentContentId: Resource.Id.controlMultiPickSalesListContent, fragmentHostViewType: typeof(ControlMultiPickMainViewFragment))]
	[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickListFullViewViewFragment")]
    public class ControlMultiPickListFullViewViewFragment : MultiPickSalesListViewBaseFragment<ControlMultiPickSalesListFullViewViewModel>
    {
    }
}
