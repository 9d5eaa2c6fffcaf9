/*
 * Phone variant of the multi-pick product form. It is a ViewPager page whose behaviour comes
 * entirely from MultiPickControlProductFormViewBaseFragment, bound here to
 * ControlMultiPickProductFormViewModel.
 */
using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using Android.Views;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView;
using EasyStorage.Mobile.Android.Modules.Shared.Controls;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick
{
    /// <summary>
    /// The fragment is presented as a page of the viewpager inside the MainViewModel host. It is
    /// the fourth tab, index 3, that ControlMultiPickMainViewFragment builds on phones. The
    /// Register name is the Java-visible class name Android uses when it recreates the page.
    /// </summary>
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.viewpager, ActivityHostViewModelType = typeof(MainViewModel))]
	[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickProductFormViewFragment")]
    public class ControlMultiPickProductFormViewFragment : MultiPickControlProductFormViewBaseFragment<ControlMultiPickProductFormViewModel>
    {
    }
}
