/*
 * Hosts the stocktake process as a three-page pager: product list at index 0, product add at 1 and
 * handled products at 2, each page a fragment with its own view model request. The pager opens on
 * the add page, keeps every page alive, and renames the screen title as the user swipes. A
 * messenger subscription jumps back to the add page whenever a
 * GoToProductFormViewModelAndSetProduct message arrives. The back button closes the view model
 * with a new result model instead of running the activity's default back handling.
 */
using Android.Views;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Messenger.Control;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using static Android.Views.ViewGroup;
using static MvvmCross.Platforms.Android.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using R = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Stocktake.StocktakeProcessView.Fragments
{
    /// <summary>
    /// Represents the view fragment to display stocktake process.
    /// </summary>
    /// <seealso cref="FragmentBase{StocktakeProcessViewModel}" />
    /// <seealso cref="Java.Lang.Object" />
    /// <seealso cref="ViewPager.IOnPageChangeListener" />
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_activity_content_frame, AddToBackStack = true)]
    public class StocktakeProcessViewFragment : FragmentBase<StocktakeProcessViewModel>, ViewPager.IOnPageChangeListener, IFragmentWithBackButtonImplementationBase
    {
        /// <summary>
        /// The pager.
        /// </summary>
        private ViewPager _pager;

        /// <summary>
        /// The go to product form subscription token.
        /// </summary>
        private MvxSubscriptionToken _goToProductFormSubscriptionToken;

        /// <inheritdoc />
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(R.Layout.stocktake_process_view, null);

            _pager = view.FindViewById<ViewPager>(Resource.Id.vp_StocktakeProcessView);

            // Without a pager in the layout the view is returned bare: no adapter, page listener
            // or starting page is set.
            if (_pager == null)
                return view;

            // The order of these entries fixes the indexes used by OnPageScrolled, by the starting
            // page and by the messenger handler, so reordering them requires changing all three.
            List<MvxViewPagerFragmentInfo> fragments =
            [
                new MvxViewPagerFragmentInfo(
                    GetString(R.String.stocktake_process_product_list_title),
                    GetString(R.String.stocktake_process_product_list_title),
                    typeof(StocktakeProcessProductListViewFragment),
                    new MvxViewModelRequest(typeof(StocktakeProcessProductListViewModel))),
                new MvxViewPagerFragmentInfo(
                    GetString(R.String.stocktake_process_product_add_title),
                    GetString(R.String.stocktake_process_product_add_title),
                    typeof(StocktakeProductAddViewFragment),
                    new MvxViewModelRequest(typeof(StocktakeProductAddViewModel))),
                new MvxViewPagerFragmentInfo(
                    GetString(R.String.stocktake_process_handled_products_title),
                    GetString(R.String.stocktake_process_handled_products_title),
                    typeof(StocktakeHandledProductsViewFragment),
                    new MvxViewModelRequest(typeof(StocktakeHandledProductsViewModel)))
            ];

            // The adapter is given ChildFragmentManager, so the pages are child fragments of this
            // fragment.
            _pager.Adapter = new ChildCachingFragmentPagerAdapter<StocktakeProcessViewModel>(ViewModel, Activity, ChildFragmentManager, fragments);
            _pager.AddOnPageChangeListener(this);
            _pager.SetCurrentItem(1, true); // by default it would go to list (pos 0 but we want to be on add)
            // A limit equal to the page count (3) keeps every other page retained while any one is
            // shown, so pages keep their state across swipes.
            _pager.OffscreenPageLimit = fragments.Count;

            return view;
        }

        /// <inheritdoc />
        public void OnPageScrollStateChanged(int state)
        {
        }

        /// <inheritdoc />
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            // The title follows the position reported while scrolling, which for a ViewPager is
            // the leftmost page in view; during a swipe from index 1 to 2 the add title stays
            // until the handled page fills the screen.
            if (position == 0)
                SetTitle(R.String.stocktake_process_product_list_title);
            else if (position == 1)
                SetTitle(R.String.stocktake_process_product_add_title);
            else if (position == 2)
                SetTitle(R.String.stocktake_process_handled_products_title);
        }

        /// <inheritdoc />
        public void OnPageSelected(int position)
        {
        }

        /// <inheritdoc />
        protected override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Any message of this type, whatever its content, smooth-scrolls to the add page; the
            // token is kept so DisposeSubscriptions can end the subscription.
            _goToProductFormSubscriptionToken = ViewModel.BaseClassAggregatedService.Messenger.Subscribe<GoToProductFormViewModelAndSetProduct>(_ => _pager.SetCurrentItem(1, true));
        }

        /// <inheritdoc />
        protected override void DisposeSubscriptions()
        {
            _goToProductFormSubscriptionToken.DisposeIfNotNull();
        }

        /// <inheritdoc />
        public async void BackPressed(System.Action backPressedActivityImpl)
        {
            // backPressedActivityImpl is never called; closing the view model with a new
            // StocktakeProcessResultModel handles the back press instead.
            await ViewModel.Close(new StocktakeProcessResultModel());
        }
    }
}
