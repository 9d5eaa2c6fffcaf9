/*
 * Hosts the multi-pick control screen and lays out its four panels according to device type. On a
 * phone it fills a ViewPager with four tabs: sales, containers, product stats and product form. It
 * switches between them whenever the view model raises OnPagenumberSet. On a tablet it shows the
 * four full-view view models as child fragments, which name this fragment as their host. It also
 * moves focus to the finish button when asked through the messenger, and hands the Back key to the
 * view model.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.PageAdapters;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.EventArgs;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.FullView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Infrastructure.Enums;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Mobile.Android.Modules.Shared.Controls;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick
{
	[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.mainContent, addToBackStack: true)]
	[Register("EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.ControlMultiPickMainViewFragment")]
    public class ControlMultiPickMainViewFragment : FragmentBase<ControlMultiPickMainViewModel>, IFragmentWithBackButtonImplementationBase
    {
		/// <summary>
		/// This stays null on tablets, because only the phone path assigns it.
		/// </summary>
		ViewPager? _pager;
		ActionButtonControl _finishControlButton;
		private MvxSubscriptionToken? _requestFocusOnFinishControlButtonSubscription;

		protected override global::Android.Views.View InflateAndSetTitle()
		{
            var view = this.BindingInflate(Resource.Layout.fragment_control_multipick_main, null);

            // The null-conditionals let a missing view model or sale reach SetTitle as a null
            // title.
            SetTitle(ViewModel?.Sale?.MultiPickGroupName);

            return view;
		}

		protected override void FindAndConfigureControls()
		{
			if (this.View is not null)
			{
                _finishControlButton = this.View.FindViewById<ActionButtonControl>(Resource.Id.finishControlButton);
			}
		}

        protected override void FindAndConfigureDeviceSpecificControls(global::Android.OS.Bundle savedInstanceState)
        {
			// A phone builds the pager and a tablet shows child fragments side by side. Any other
			// device type gets neither.
			if (ViewModel.BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Phone)
			{
                SetupPagerOnDevice();
            }
			else if (ViewModel.BaseClassAggregatedService.DeviceTypeService.DeviceType == DeviceTypeEnum.Tablet)
			{
				// Each call presents one full-view view model. Their fragments declare this
				// fragment as host, so each one lands in its own content container of the tablet
				// layout.
				var tasks = new Task[]
				{
					ShowChildFragment<ControlMultiPickSalesListFullViewViewModel>(savedInstanceState),
                    ShowChildFragment<ControlMultiPickContainersListFullViewViewModel>(savedInstanceState),
                    ShowChildFragment<ControlMultiPickProductsStatsFullViewViewModel>(savedInstanceState),
                    ShowChildFragment<ControlMultiPickProductFormFullViewViewModel>(savedInstanceState)
				};
				
				Task.WhenAll(tasks);
			}
        }

        protected override void ConfigureSubscriptions()
        {
			// This follows the same pattern as the product form: the UI thread waits 100 ms, then
			// moves focus to the finish button. The token is kept so the weakly held subscription
			// stays alive.
			_requestFocusOnFinishControlButtonSubscription = ServiceLocator.Messenger.Subscribe<RequestFocusOnFinishControlButtonMessage>((m) =>
			{
				ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(async () =>
				{
					await Task.Delay(100);
					_finishControlButton.RequestFocus();
				});

			});
		}

		protected override void DisposeSubscriptions()
		{
			_requestFocusOnFinishControlButtonSubscription.DisposeIfNotNull();
		}
	 
		protected override void CleanupEventHandlers()
		{
			// Removing a handler that was never added is a no-op in C#, so the tablet path, which
			// never subscribes, is unaffected.
			ViewModel.OnPagenumberSet -= ViewModel_OnPagenumberSet;
		}

        /// <summary>
        /// e.Page indexes the tab list built in SetupPagerOnDevice; for example, 3 selects the
        /// product form, and the change animates. The dispatcher takes a task-returning delegate,
        /// hence the completed task.
        /// </summary>
        private void ViewModel_OnPagenumberSet(object? sender, PageNumberSetEventArgs e)
        {
			ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(() =>
			{
				_pager?.SetCurrentItem(e.Page, true);
				return Task.CompletedTask;
			});
        }

        /// <summary>
        /// Passes the activity's own back action to the view model's OnBackPressed and awaits it.
        /// The method is async void because the member returns nothing.
        /// </summary>
        public async void BackPressed(Action backPressedActivityImpl)
        {
            await ViewModel.OnBackPressed(backPressedActivityImpl);
        }

        private void SetupPagerOnDevice()
		{
			// If the layout lacks the viewpager id, the pager stays null and all tab setup is
			// skipped.
			_pager = this.View.FindViewById<ViewPager>(Resource.Id.viewpager);

			if (_pager is not null)
			{
                // The tab order fixes the page indices: 0 sales, 1 containers, 2 product stats, 3
                // product form. Each entry pairs a fragment type with the view model it requests.
                var tabs = new List<MvxViewPagerFragmentInfo>
                {
                    new (GetString(Resource.String.salesContainers), GetString(Resource.String.salesContainers), typeof(ControlMultiPickSalesListViewFragment), new MvxViewModelRequest(typeof(ControlMultiPickSalesListViewModel))),
                    new (GetString(Resource.String.containersList), GetString(Resource.String.containersList), typeof(ControlMultiPickContainersListFragment), new MvxViewModelRequest(typeof(ControlMultiPickContainersListViewModel))),
                    new (GetString(Resource.String.productStats), GetString(Resource.String.productStats), typeof(ControlMultiPickProductsStatsFragment), new MvxViewModelRequest(typeof(ControlMultiPickProductsStatsViewModel))),
                    new (GetString(Resource.String.multipickProduct), GetString(Resource.String.multipickProduct), typeof(ControlMultiPickProductFormViewFragment), new MvxViewModelRequest(typeof(ControlMultiPickProductFormViewModel))),
                };

                // The handler is attached before the adapter is set and before
                // NavigateToProductForm runs. It is removed again in CleanupEventHandlers.
                ViewModel.OnPagenumberSet += ViewModel_OnPagenumberSet;

                // Pages go through the child fragment manager, so they live as children of this
                // fragment.
                _pager.Adapter = new ChildCachingFragmentPagerAdapter<ControlMultiPickMainViewModel>(ViewModel, Activity, ChildFragmentManager, tabs);
                // The limit equals the tab count (4), so no page is destroyed when it scrolls off
                // screen.
                _pager.OffscreenPageLimit = tabs.Count;

				ViewModel.NavigateToProductForm();
            }
        }
    }
}
