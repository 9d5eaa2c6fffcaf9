/*
 * Delivery info page of the delivery process view pager. It inflates its layout bound to
 * DeliveryProcessDeliveryInfoViewModel and sets no title, because titles follow page scrolling in
 * the parent pager fragment.
 */
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryProcessView.Fragments
{
    [MvxViewPagerFragmentPresentation(ActivityHostViewModelType = typeof(MainViewModel), ViewPagerResourceId = Resource.Id.pager)]
    public class
        DeliveryProcessDeliveryInfoViewFragment : FragmentBase<DeliveryProcessDeliveryInfoViewModel>
    {
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_delivery_process_delivery_info_view, null);
            return view;
        }
    }
}
