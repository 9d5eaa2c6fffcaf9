/*
 * Tablet panel for multi-pick product statistics. It shares the layout of
 * MultiPickProductsStatsListBaseFragment and is bound to the full-view view model.
 */
using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick
{
    /// <summary>
    /// The fragment is presented as a child of ControlMultiPickMainViewFragment, in its
    /// controlMultiPickProductsStatsContent container. This is how the tablet branch there shows
    /// ControlMultiPickProductsStatsFullViewViewModel.
    /// </summary>
    [MvxFragmentPresentation(fragmentContentId: Resource.Id.controlMultiPickProductsStatsContent, fragmentHostViewType: typeof(ControlMultiPickMainViewFragment))]
	[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickProductsStatsFullViewFragment")]
    public class ControlMultiPickProductsStatsFullViewFragment : MultiPickProductsStatsListBaseFragment<ControlMultiPickProductsStatsFullViewViewModel>
    {
    }
}
