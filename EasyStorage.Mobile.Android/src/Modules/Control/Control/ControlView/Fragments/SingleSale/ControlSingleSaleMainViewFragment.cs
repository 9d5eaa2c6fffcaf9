/*
 * Hosts the single-sale control screen and adapts it to the device type. On a phone it fills the
 * pager with three tabs (containers, picks, product form) and follows page changes raised by the
 * view model. On a tablet it shows the three full-view child fragments in their containers. On
 * both it gives the view model factories that build header controls from a sale details control
 * and a location control whose controlled quantity is summed from the product stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView;
using EasyStorage.Mobile.Android.Modules.Shared.Controls;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.FullView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale;

[MvxFragmentPresentation(typeof(Core.Modules.Other.MainView.ViewModels.MainViewModel), Resource.Id.content_frame, true)]
[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.SingleSale.ControlSingleSaleMainViewFragment")]
public class ControlSingleSaleMainViewFragment : FragmentBase<ControlSingleSaleMainViewModel>
{
    /// <summary>
    /// Set in FindAndConfigureControls; FindViewById gives null when the layout has no pager view,
    /// and the ! only silences the compiler, so the phone branch checks for null.
    /// </summary>
    private ViewPager _pager;

    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.control_single_sale_main_view, null);
        // The null-conditional chain passes null to SetTitle when the view model or its sale is
        // missing.
        SetTitle (ViewModel?.Sale?.SaleNumber);
        
        return view;
    }

    protected override void FindAndConfigureDeviceSpecificControls(Bundle savedInstanceState)
    {
        if (ViewModel.BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Phone && _pager != null)
        {
            // Tab order fixes the page indices that ViewModel_OnPagenumberSet later selects: 0
            // containers, 1 picks, 2 product form.
            var fragments = new List<MvxViewPagerFragmentInfo>()
            {
                new MvxViewPagerFragmentInfo(GetString(Resource.String.container), GetString(Resource.String.container), typeof(ControlSingleSaleContainersListFragment), new MvxViewModelRequest(typeof(ControlSingleSaleContainersListViewModel))),
                new MvxViewPagerFragmentInfo(GetString(Resource.String.picks), GetString(Resource.String.picks), typeof(ControlSingleSaleProductsStatsFragment), new MvxViewModelRequest(typeof(ControlSingleSaleProductsStatsViewModel))),
                new MvxViewPagerFragmentInfo(GetString(Resource.String.product), GetString(Resource.String.product), typeof(ControlSingleSaleProductFormViewFragment), new MvxViewModelRequest(typeof(ControlSingleSaleProductFormViewModel)))
            };
            
            // Subscribed only in this phone branch and removed again in CleanupEventHandlers.
            ViewModel.OnPagenumberSet += ViewModel_OnPagenumberSet;

            _pager.Adapter = new ChildCachingFragmentPagerAdapter<ControlSingleSaleMainViewModel>(ViewModel, Activity, ChildFragmentManager, fragments);
            // A limit of 3 with three pages keeps every tab's fragment alive, not just the
            // neighbours of the current page (the ViewPager default is 1).
            _pager.OffscreenPageLimit = fragments.Count;
            
            if (ViewModel.SingleSaleControlType == ControlType.Multi)
            {
                // For ControlType.Multi the view model is asked to navigate to the product form
                // once the pager is set up.
                ViewModel.NavigateToProductForm();
            }
        }
        
        ViewModel.CreateCurrentControlledSaleDetailsControl = CreateCurrentControlledSaleDetailsControl;
        // Each call builds a header from two factories: the details control, and a location
        // control told whether picked quantity is confirmed automatically. The array is turned
        // into a List<object> to fit CreateHeaderControl.
        ViewModel.CreateCurrentControlledSaleFinishControlHeaderControl = automaticallyConfirmPickedProductQuantity => CreateHeaderControl(new []{ (Func<object>)ViewModel.CreateCurrentControlledSaleDetailsControl, () => CreateCurrentControlledSaleLocationControl(automaticallyConfirmPickedProductQuantity) }.Cast<object>().ToList());
        
        if (ViewModel.BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Tablet)
        {
            // The combined task is not awaited, so this method returns once the three
            // ShowChildFragment calls have started.
            Task.WhenAll(
                ShowChildFragment<ControlSingleSaleProductsStatsFullViewViewModel>(savedInstanceState),
                ShowChildFragment<ControlSingleSaleContainersListFullViewViewModel>(savedInstanceState),
                ShowChildFragment<ControlSingleSaleProductFormFullViewViewModel>(savedInstanceState));
        }
    }

    protected override void FindAndConfigureControls()
    {
        if (View != null)
        {
            _pager = View.FindViewById<ViewPager>(Resource.Id.pager)!;
        }
    }

    protected override void CleanupEventHandlers()
    {
        // Removing a handler that was never added does nothing in C#, so this also runs when the
        // phone branch did not subscribe.
        ViewModel.OnPagenumberSet -= ViewModel_OnPagenumberSet;
    }
    
    private CurrentControlledSaleLocationControl CreateCurrentControlledSaleLocationControl(bool automaticallyConfirmPickedProductQuantity)
    {
        var currentControlledSaleLocationControl = new CurrentControlledSaleLocationControl(Context!, (IAttributeSet?)null);

        currentControlledSaleLocationControl.ControlLocationBarcode = null;

        if (currentControlledSaleLocationControl.BindingContext?.DataContext is CurrentControlledSaleLocationControlViewModel vm)
        {
            // With stats picked 5 and 3 and controlled 2 and 0, automatic confirmation gives 5 + 3
            // = 8; otherwise only positive QuantityControlled values count, giving 2.
            var qtyControlled = automaticallyConfirmPickedProductQuantity ? ViewModel.DataModel.AllSaleProductsStats.Sum(a => a.QuantityPicked) : ViewModel.DataModel.AllSaleProductsStats.Where(sp => sp.QuantityControlled > 0).Sum(a => a.QuantityControlled);
            
            vm.QuantityControlled = qtyControlled;
        }

        return currentControlledSaleLocationControl;
    }
    
    private StackedViewContainerControl CreateHeaderControl(List<object> controls)
    {
        // Each factory is invoked once here; results that are not a View, and items that are not
        // Func<object>, are dropped.
        var viewControls = controls
            .OfType<Func<object>>()
            .Select(f => f() as View).OfType<View>()
            .ToList();

        // The built views are wrapped in factories that return the same instance, so invoking them
        // later creates no new control.
        var headerObjects = viewControls.Select(v => (Func<object>)(() => v)).ToList();
        
        return new StackedViewContainerControl(Context, headerObjects);
    }
    
    private CurrentControlledSaleDetailsControl CreateCurrentControlledSaleDetailsControl()
    {
        return new CurrentControlledSaleDetailsControl(Context!, (IAttributeSet?)null)
        {
            HeaderModel = ViewModel.CurrentControlledSaleDetailsControlHeaderModel
        };
    }
    
    private void ViewModel_OnPagenumberSet(object sender, Core.Models.EventArgs.PageNumberSetEventArgs e)
    {
        // SetCurrentItem changes a view, so it runs on the UI thread; the ?. skips the call when
        // no pager was found, and true requests a smooth scroll.
        ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
        {
            _pager?.SetCurrentItem(e.Page, true);
            return Task.CompletedTask;
        });
    }
}
