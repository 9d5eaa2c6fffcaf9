/*
 * Phone tab variant of the single-sale product form, shown as the third page of the main
 * fragment's pager, with MainViewModel hosting the activity; all behaviour is inherited from
 * SaleControlProductFormViewBaseFragment.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.Base;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale;

/// <summary>
/// The Register attribute below gives a fixed Java class name through which Android recreates this
/// fragment; renaming the C# class leaves that name unchanged unless the string is edited too.
/// </summary>
[MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.pager,
    ActivityHostViewModelType = typeof(Core.Modules.Other.MainView.ViewModels.MainViewModel))]
[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.ControlSingleSaleProductFormViewFragment")]
public class ControlSingleSaleProductFormViewFragment : SaleControlProductFormViewBaseFragment<ControlSingleSaleProductFormViewModel>
{
}
