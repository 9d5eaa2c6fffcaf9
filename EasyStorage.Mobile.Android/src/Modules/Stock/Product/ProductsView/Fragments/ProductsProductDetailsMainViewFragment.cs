/*
 * Hosts the product details screen: it inflates a layout holding a view pager and fills it with
 * four tabs for locations, stock levels, info and units, each pairing a child fragment with a
 * request for its own view model. It can appear as a normal page in the main activity's container
 * or inside a dialog, where the two public flags leave the title alone and can open the info tab
 * first. Both flags are read during inflation, so they must be set before the view is created, as
 * the dialog service does in its object initializer.
 */
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Fragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_view_fragment_container, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, false, null, "", MvxPopBackStack.Inclusive)]
    [Register("EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments.ProductsProductDetailsMainViewFragment")]
    public class ProductsProductDetailsMainViewFragment : FragmentBase<ProductsProductDetailsMainViewModel>, ISupportDialogFragmentView
    {
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.products_product_details_view_fragment, null);

            // Only a page shown outside a dialog sets the screen title.
            if (!IsVisibleInDialogFragment)
            {
                SetTitle(Resource.String.products_product_details_view_title);
            }

            var viewPager = view.FindViewById<ViewPager>(Resource.Id.ProductDetailsViewPager);

            // If the layout has no pager the view is returned without tabs.
            if (viewPager != null)
            {
                // Each entry uses the localized tab text as both its tag and its title. The list
                // order fixes the tab positions: locations 0, stock levels 1, info 2, units 3.
                List<MvxViewPagerFragmentInfo> viewPagerFragmentItems =
                [
                    // ReSharper disable once StringLiteralTypo
                    new MvxViewPagerFragmentInfo($"{GetString(Resource.String.products_product_details_view_locations_tab)}",
                        $"{GetString(Resource.String.products_product_details_view_locations_tab)}",
                        typeof(ProductsProductDetailsLocationsViewFragment),
                        new MvxViewModelRequest(typeof(ProductsProductDetailsLocationsViewModel))),

                    new MvxViewPagerFragmentInfo($"{GetString(Resource.String.products_product_details_view_stock_levels_tab)}",
                        $"{GetString(Resource.String.products_product_details_view_stock_levels_tab)}", typeof(ProductsProductDetailsStockLevelsViewFragment),
                        new MvxViewModelRequest(typeof(ProductsProductDetailsStockLevelsViewModel))),

                    new MvxViewPagerFragmentInfo($"{GetString(Resource.String.products_product_details_view_info_tab)}", $"{GetString(Resource.String.products_product_details_view_info_tab)}",
                        typeof(ProductsProductDetailsInfoViewFragment), new MvxViewModelRequest(typeof(ProductsProductDetailsInfoViewModel))),

                    new MvxViewPagerFragmentInfo($"{GetString(Resource.String.products_product_details_view_units_tab)}",
                        $"{GetString(Resource.String.products_product_details_view_units_tab)}", typeof(ProductsProductDetailsUnitsViewFragment),
                        new MvxViewModelRequest(typeof(ProductsProductDetailsUnitsViewModel)))
                ];

                // The adapter gets this fragment's view model and ChildFragmentManager, so the tab
                // fragments are children of this fragment, not of the activity.
                viewPager.Adapter = new ChildCachingFragmentPagerAdapter<ProductsProductDetailsMainViewModel>(ViewModel, Activity, ChildFragmentManager,
                    viewPagerFragmentItems);

                // With four tabs the limit is 4, so every tab page stays alive once created
                // instead of being destroyed when it scrolls out of view.
                viewPager.OffscreenPageLimit = viewPagerFragmentItems.Count;

                if (DefaultToProductDetailsInfoTab)
                {
                    // Index 2 is the info tab by the list order above, and false jumps there
                    // without the scroll animation; reordering the list would make this open a
                    // different tab.
                    viewPager.SetCurrentItem(2, false);
                }
            }

            return view;
        }

        /// <summary>
        /// When true, inflation skips setting the screen title.
        /// </summary>
        public bool IsVisibleInDialogFragment { get; set; }

        /// <summary>
        /// When true, the pager opens on the info tab instead of the first one; it only has an
        /// effect if set before inflation.
        /// </summary>
        public bool DefaultToProductDetailsInfoTab { get; set; }
    }
}
