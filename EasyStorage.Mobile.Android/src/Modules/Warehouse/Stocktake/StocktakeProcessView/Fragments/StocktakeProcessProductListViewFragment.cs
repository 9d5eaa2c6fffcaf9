/*
 * Hosts the first page of the stocktake process pager: it inflates the product list layout with
 * bindings to StocktakeProcessProductListViewModel and sets a page title, and adds no behavior of
 * its own.
 */
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using static Android.Views.ViewGroup;
using static MvvmCross.Platforms.Android.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using R = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Stocktake.StocktakeProcessView.Fragments
{
    /// <summary>
    /// Represents the view fragment to display stocktake process product list.
    /// </summary>
    /// <seealso cref="FragmentBase{StocktakeProcessProductListViewModel}" />
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = R.Id.vp_StocktakeProcessView, ActivityHostViewModelType = typeof(MainViewModel))]
    public class StocktakeProcessProductListViewFragment : FragmentBase<StocktakeProcessProductListViewModel>
    {
        /// <inheritdoc />
        protected override View InflateAndSetTitle()
        {
            // Binding inflation wires the layout's bindings to this fragment's view model; the
            // view is built without a parent and returned to the caller.
            var view = this.BindingInflate(R.Layout.stocktake_process_product_list_view, null);

            SetTitle(2131755378);

            return view;
        }
    }
}
