/*
 * Hosts the delivery process as a four-page view pager: delivery info, add, products and
 * container. It opens on the add page. The view model can move the pager by raising
 * OnPagenumberSet. While pages scroll, the toolbar title follows the scrolled position and the
 * view model is told that position.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Models.EventArgs;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryProcessView.Fragments
{
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(MainViewModel),
        FragmentContentId = Resource.Id.nav_host_fragment,
        IsCacheableFragment = true)]
    public class DeliveryProcessViewFragment : FragmentBase<DeliveryProcessViewModel>,
        ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Null if the inflated layout has no pager; every use is guarded for that case.
        /// </summary>
        private ViewPager _pager;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_delivery_process_view, null);

            _pager = view.FindViewById<ViewPager>(Resource.Id.pager);

            if (_pager != null)
            {
                // List order sets page positions; the title mapping and SetCurrentItem rely on it
                // matching the PageNumber values.
                List<MvxViewPagerFragmentInfo> pageFragments = new()
                {
                    new(GetString(Resource.String.deliveryInfo),
                        GetString(Resource.String.deliveryInfo),
                        typeof(DeliveryProcessDeliveryInfoViewFragment),
                        new MvxViewModelRequest(typeof(DeliveryProcessDeliveryInfoViewModel))
                    ),
                    new(GetString(Resource.String.add),
                        GetString(Resource.String.add),
                        typeof(DeliveryProcessAddViewFragment),
                        new MvxViewModelRequest(typeof(DeliveryProcessAddViewModel))
                    ),
                    new(GetString(Resource.String.products),
                        GetString(Resource.String.products),
                        typeof(DeliveryProcessProductViewFragment),
                        new MvxViewModelRequest(typeof(DeliveryProcessProductViewModel))
                    ),
                    new(GetString(Resource.String.attempt_container),
                        GetString(Resource.String.attempt_container),
                        typeof(DeliveryProcessContainerViewFragment),
                        new MvxViewModelRequest(typeof(DeliveryProcessContainerViewModel))
                    )
                };

                // ChildFragmentManager is used because the pages are fragments nested inside this
                // fragment.
                _pager.Adapter = new ChildCachingFragmentPagerAdapter<DeliveryProcessViewModel>(ViewModel, Activity, ChildFragmentManager, pageFragments);
                // Starts on the add page instead of position 0.
                _pager.SetCurrentItem((int)PageNumber.Add, smoothScroll: true);
                // This fragment receives the pager's scroll callbacks.
                _pager.AddOnPageChangeListener(this);
                // A limit of 4 with four pages keeps every page alive once created, so switching
                // pages does not rebuild them.
                _pager.OffscreenPageLimit = pageFragments.Count;
            }

            return view;
        }

        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Subscribed on each view initialization and removed in OnDestroyViewObsoleteInFuture,
            // so the view model never calls into a destroyed view.
            ViewModel.OnPagenumberSet += ViewModel_OnPagenumberSet;

            return Task.CompletedTask;
        }

        private void ViewModel_OnPagenumberSet(object sender, PageNumberSetEventArgs args)
        {
            // Smooth scroll to the page the view model asked for.
            _pager?.SetCurrentItem(args.Page, true);
        }

        protected override void OnDestroyViewObsoleteInFuture()
        {
            ViewModel.OnPagenumberSet -= ViewModel_OnPagenumberSet;
        }

        #region ViewPager callbacks
        /// <summary>
        /// Scroll state changes need no handling here.
        /// </summary>
        public void OnPageScrollStateChanged(int state)
        {
        }

        /// <summary>
        /// Called repeatedly during a scroll, so the title can change mid-drag. Any position other
        /// than info, add or product gets the container title.
        /// </summary>
        public void OnPageScrolled(int position,
            float positionOffset,
            int positionOffsetPixels)
        {
            if (position == (int)PageNumber.DeliveryInfo)
            {
                SetTitle(Resource.String.deliveryInfoTitle);
            }
            else if (position == (int)PageNumber.Add)
            {
                SetTitle(Resource.String.deliveryAddTitle);
            }
            else if (position == (int)PageNumber.Product)
            {
                SetTitle(Resource.String.deliveryProductsTitle);
            }
            else
            {
                SetTitle(Resource.String.attempt_container);
            }

            // The view model is told the position on every scroll callback, not only once a page
            // settles.
            ViewModel.PageScrolled(position);
        }

        /// <summary>
        /// Selection needs no handling, because titles and view model updates come from
        /// OnPageScrolled.
        /// </summary>
        public void OnPageSelected(int position)
        {
        }
        #endregion
    }
}
