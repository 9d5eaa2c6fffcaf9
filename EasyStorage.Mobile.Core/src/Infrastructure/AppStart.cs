/*
 * Chooses the first screens when the app launches. The main view is always opened first; after a
 * short pause the code opens the task groups when stored user data is valid, or the login view
 * when server data is already initialized. Otherwise it tries to initialize shared data, then
 * opens login if that worked or the connect-to-server view if it did not. An update check runs
 * only on the task-groups path, and only when server data is initialized.
 */
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.ConnectToServerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Infrastructure;

public class AppStart : MvxAppStart
{
    private readonly INavigationService _navigationService;
    private readonly IGlobalStateService _globalStateService;
    private readonly IUpdateToNewVersionService _updateToNewVersionService;
    private readonly SharedDataService _sharedDataService;

    public AppStart(IMvxApplication application, INavigationService navigationService, IMvxNavigationService mvxNavigationService,
        IGlobalStateService globalStateService, IUpdateToNewVersionService updateToNewVersionService, SharedDataService sharedDataService) :
        base(application, mvxNavigationService)
    {
        _navigationService = navigationService;
        _globalStateService = globalStateService;
        _updateToNewVersionService = updateToNewVersionService;
        _sharedDataService = sharedDataService;
    }

    protected override async Task NavigateToFirstViewModel(object hint = null)
    {
        await _navigationService.Navigate<MainViewModel>();
        await Task.Delay(200);

        // A null UserData counts as not logged in: the null-conditional yields null and the
        // coalesce turns it into false.
        if (_globalStateService.UserData?.IsValid ?? false)
        {
            await _navigationService.Navigate<OperatorTasksGroupsViewModel>();
            // Runs after the task-groups navigation has completed, so the update check never holds
            // back that screen.
            await CheckForUpdate();
        }
        else if (_globalStateService.IsDataFromServerInitialized)
        {
            await _navigationService.Navigate<LoginViewModel>();
        }
        else
        {
            // Shared data is fetched here with both flags false, and IsDataFromServerInitialized
            // is read again afterwards to see whether that fetch set it.
            await _sharedDataService.InitializeAsync(false, false);
            if (_globalStateService.IsDataFromServerInitialized)
            {
                await _navigationService.Navigate<LoginViewModel>();
            }
            else
            {
                await _navigationService.Navigate<ConnectToServerViewModel>();
            }
        }
    }

    /// <summary>
    /// Skips the update service entirely when server data is not initialized; the false argument is
    /// passed through unchanged.
    /// </summary>
    private async Task CheckForUpdate()
    {
        if (_globalStateService.IsDataFromServerInitialized)
        {
            await _updateToNewVersionService.UpdateIfNeeded(false);
        }
    }
}
