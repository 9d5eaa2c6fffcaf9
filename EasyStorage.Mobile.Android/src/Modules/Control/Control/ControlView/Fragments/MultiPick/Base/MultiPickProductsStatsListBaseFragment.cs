/*
 * Base fragment for the multi-pick product statistics list. It only inflates the shared bound
 * layout. The phone tab and tablet full-view subclasses therefore differ only in their view model
 * type and presentation attribute.
 */
using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using Android.Views;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base
{
    /// <summary>
    /// The class is abstract, so only concrete subclasses carrying their own presentation
    /// attributes are ever shown.
    /// </summary>
    public abstract class MultiPickProductsStatsListBaseFragment<T> : FragmentBase<T>
        where T : ControlMultiPickProductsStatsViewModel
    {
		protected override View InflateAndSetTitle()
		{
            // The layout's bindings resolve against T, which must derive from
            // ControlMultiPickProductsStatsViewModel.
            var view = this.BindingInflate(Resource.Layout.fragment_control_multipick_productstats_base, null);
            
			return view;
		}
	}
}
