/*
 * Supplies the units page of the product details pager by inflating its layout with bindings for
 * ProductsProductDetailsUnitsViewModel. The presentation attribute places it in the
 * ProductDetailsViewPager under MainViewModel's activity, and the main details fragment creates it
 * as the fourth and last tab.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments
{
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.ProductDetailsViewPager,
        ActivityHostViewModelType = typeof(MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments.ProductsProductDetailsUnitsViewFragment")]
    public class ProductsProductDetailsUnitsViewFragment : FragmentBase<ProductsProductDetailsUnitsViewModel>
    {
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.products_product_details_units_view_fragment, null);

            return view;
        }
    }
}
