/*
 * Generic base fragment for multi-pick container list screens whose view model derives from
 * ControlMultiPickContainersListViewModel. It inflates the shared base layout without setting a
 * title, and supplies an options menu with a refresh item.
 */
using Android.Runtime;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Enums;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Fragments.MultiPick.Base
{
    public class MultiPickContainersListViewBaseFragment<T> : FragmentBase<T> where T : ControlMultiPickContainersListViewModel
    {
		protected override View InflateAndSetTitle()
		{
            var view = this.BindingInflate(Resource.Layout.fragment_control_multipick_containers_base, null);

            return view;
		}

		/// <summary>
		/// Builds the menu from the multipick containers menu resource and handles item selection
		/// inline.
		/// </summary>
		protected override EasyStorageMenuConfiguration? ConfigureEasyStorageMenu()
		{
			return new EasyStorageMenuConfiguration(
				onCreateMenu: (menu, inflater) =>
				{
					inflater.Inflate(Resource.Menu.multipick_containers_listview_menu, menu);
				},
                onItemSelected: (item) =>
				{
					// Only the refresh button is handled; any other item id falls through to the
					// return.
					switch (item.ItemId)
					{
            			case Resource.Id.refreshButton:
							{
								// Hides the keyboard before refreshing, so it does not stay open
								// over the updated list.
								this.ViewModel.HideKeyboard();
								// When ParentViewModel is null, the null-conditional call skips
								// the refresh.
								this.ViewModel.ParentViewModel?.RefreshContainers();
								break;
							}
					}
					// Returns false for every item, refresh included.
					return false;
				});
		}
	}
}
