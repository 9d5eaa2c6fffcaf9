/*
 * Shows details of a storage container inside a dialog, in a pager that starts with two tabs,
 * storage details and free location counts, and can gain a third, free locations. The view model
 * drives the third tab through two flag properties. Setting ShouldShowThirdTab appends the tab and
 * setting ShouldNavigateToThirdTab moves to it, and each flag is reset to false once acted on.
 * ShowThirdTab appends at most once, tracked by _isThirdTabVisible, and back presses are handed to
 * the view model.
 */
using Android.Views;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Fragments;
using EasyStorage.Mobile.Android.Infrastructure.Navigation;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Android.Views.ViewGroup;
using static MvvmCross.Platforms.Android.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using R = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView.Fragments
{
    /// <summary>
    /// Represents the view fragment to display container in container details dialog view.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_activity_content_frame, AddToBackStack = true)]
    public class StorageInputControlContainerDetailsViewFragment : FragmentBase<StorageInputControlContainerDetailsViewModel>, IFragmentWithBackButtonImplementationBase, ISupportDialogFragmentView
    {
        /// <summary>
        /// The view pager.
        /// </summary>
        private ViewPager _pager;

        /// <summary>
        /// The pager adapter.
        /// </summary>
        private TabVisibilityControlledPagerAdapter<StorageInputControlContainerDetailsViewModel> _pagerAdapter;

        /// <summary>
        /// Third tab info (free locations).
        /// </summary>
        private MvxViewPagerFragmentInfo _thirdTabInfo;

        /// <summary>
        /// Flag indicating whether the third tab (free locations) has already been added.
        /// </summary>
        private bool _isThirdTabVisible;

        /// <inheritdoc />
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(R.Layout.storage_input_control_container_details_view, null);

            return view;
        }

        /// <inheritdoc />
        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _pager = View.FindViewById<ViewPager>(Resource.Id.vp_AdditionalData);

            // With no pager in the layout, neither the tabs nor _thirdTabInfo are created, which
            // later makes ShowThirdTab return early.
            if (_pager == null)
                return;

            // Built now but added to the adapter only when ShowThirdTab runs.
            _thirdTabInfo =  new MvxViewPagerFragmentInfo(
                GetString(R.String.storage_input_control_container_details_free_locations_title),
                GetString(R.String.storage_input_control_container_details_free_locations_title),
                typeof(StorageInputControlContainerDetailsFreeLocationsViewFragment),
                new MvxViewModelRequest(typeof(StorageInputControlContainerDetailsFreeLocationsViewModel))
            );

            // The details tab's view model gets ViewModel?.StorageInputDetails as its parameter,
            // supplied through a lambda; the ?. yields null if there is no view model.
            List<MvxViewPagerFragmentInfo> fragments =
            [
                new MvxViewPagerFragmentInfoWithFragmentInitializer(
                    GetString(R.String.storage_input_control_container_details_content_title),
                    GetString(R.String.storage_input_control_container_details_content_title),
                    typeof(Storage.StoragesView.Fragments.StorageDetailsViewFragment),
                    MvxRequestFactory.CreateWithParameter<StorageDetailsViewModel, StorageDetailsModel>(() => ViewModel?.StorageInputDetails),
                    fragment =>
                    {
                        // Initializer that marks the details fragment as shown inside a dialog;
                        // fragments of any other type pass through untouched.
                        if (fragment is Storage.StoragesView.Fragments.StorageDetailsViewFragment storageDetailsFragment)
                            storageDetailsFragment.IsVisibleInDialogFragment = true;
                    }
                ),
                new MvxViewPagerFragmentInfo(GetString(R.String.storage_input_control_container_details_content_free_location_counts_title),
                    GetString(R.String.storage_input_control_container_details_content_free_location_counts_title),
                    typeof(StorageInputControlContainerDetailsFreeLocationCountsViewFragment),
                    new MvxViewModelRequest(typeof(StorageInputControlContainerDetailsFreeLocationCountsViewModel)))
            ];

            // Kept in a field because ShowThirdTab appends to this adapter later.
            _pagerAdapter = new TabVisibilityControlledPagerAdapter<StorageInputControlContainerDetailsViewModel>(ViewModel, Activity, ChildFragmentManager, fragments, _pager, Resource.Id.pts_AdditionalData);

            _pager.Adapter = _pagerAdapter;
            _pager.SetCurrentItem(0, true);
            // A limit of 2 keeps both initial tabs retained; ShowThirdTab raises it when the third
            // tab is added.
            _pager.OffscreenPageLimit = fragments.Count;
        }

        /// <inheritdoc />
        protected override Task InitializeView()
        {
            // Each watcher treats its flag as a one-shot request: it acts when the flag is true
            // and then resets it to false, so the view model can raise it again.
            ViewModel.WatchProperty(nameof(ViewModel.ShouldShowThirdTab), () =>
            {
                // A show request made while the tab is already visible is neither acted on nor
                // reset.
                if (ViewModel.ShouldShowThirdTab && !_isThirdTabVisible)
                {
                    ShowThirdTab();
                    ViewModel.ShouldShowThirdTab = false;
                }

                return Task.CompletedTask;
            });

            ViewModel.WatchProperty(nameof(ViewModel.ShouldNavigateToThirdTab), () =>
            {
                // Navigation only happens once the third tab exists; a request made before that
                // leaves the flag true and does nothing here.
                if (ViewModel.ShouldNavigateToThirdTab && _isThirdTabVisible)
                {
                    // Index 2 is the appended free locations tab, since the two initial tabs take
                    // 0 and 1.
                    _pager?.SetCurrentItem(2, true);

                    ViewModel.ShouldNavigateToThirdTab = false;
                }

                return Task.CompletedTask;
            });

            return Task.CompletedTask;
        }

        private void ShowThirdTab()
        {
            // Guards against adding the tab twice and against the case where the pager was missing
            // and no tab info was built.
            if (_isThirdTabVisible || _thirdTabInfo == null)
                return;

            _pagerAdapter.AddFragmentAtTheEnd(_thirdTabInfo);
            _isThirdTabVisible = true;
            // Raising the limit to the new count (3) keeps the added tab retained along with the
            // first two.
            _pager.OffscreenPageLimit = _pagerAdapter.Count;
        }

        /// <inheritdoc />
        public void BackPressed(Action backPressedActivityImpl)
        {
            // Passes the activity's default back action on to ViewModel.OnBackPressed instead of
            // running it here.
            ViewModel.OnBackPressed(backPressedActivityImpl);
        }

        public bool IsVisibleInDialogFragment { get; set; }
    }
}
