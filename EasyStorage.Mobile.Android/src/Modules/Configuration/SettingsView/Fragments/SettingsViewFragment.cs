/*
 * Settings screen shown inside the main view's content frame and kept on the back stack. It
 * inflates the bound settings layout with its title and asks the view model to load its data on
 * initialization. It also adds a menu whose check-for-update item starts the view model's update
 * check.
 */
using Android.Runtime;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Configuration.SettingsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.Configuration.SettingsView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), fragmentContentId: Resource.Id.Main_ContentFrame, addToBackStack: true)]
    [Register("EasyStorage.Mobile.Android.Modules.Configuration.SettingsView.Fragments.SettingsViewFragment")]
    public class SettingsViewFragment : FragmentBase<SettingsViewModel>
    {
        /// <summary>
        /// Returns false, so this screen is not marked as needing a signed-in user.
        /// </summary>
        protected override bool RequiresAuthenticatedUser => false;

        protected override global::Android.Views.View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.settings_view, null);
            SetTitle(Resource.String.app_settings_page_title);

            return view;
        }

        protected override EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            return new(
                (menu, inflater) =>
                {
                    inflater.Inflate(Resource.Menu.settings_menu, menu);
                },
                item =>
                {
                    // The update check is started without awaiting it, and any exception is handed
                    // to LogExceptionIfAny with the logger factory. True is returned only for this
                    // item; every other item returns false as unhandled.
                    if (item.ItemId == Resource.Id.menu_check_for_update)
                    {
                        ViewModel.CheckForUpdate().LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                        return true;
                    }

                    return false;
                });
        }

        protected override Task InitializeView()
        {
            ViewModel.LoadData();
            return Task.CompletedTask;
        }
    }
}
