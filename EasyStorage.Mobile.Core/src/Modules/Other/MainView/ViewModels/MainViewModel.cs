/*
 * Holds the main shell's session state: the current user, admin and convert flags, login status,
 * and an "user / tenant" info line. Login and logout messages from the messenger drive this state.
 * Logging out clears the state, navigates to the login or connect-to-server screen, reapplies the
 * saved orientation and disconnects SignalR. A SignalR tenant-settings notification reinitializes
 * shared data in the background. Callers pair ConfigureEventsAndApplicationInfo with
 * DisposeEventHandlers, and call HandleLoggedInUserOnStart at startup. The message container's
 * visibility is derived from the update and connection-error flags.
 */
using EasyStorage.Mobile.Core.Infrastructure.AutoLogOff;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Core.Modules.Other.ConnectToServerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels;
using EasyStorage.Mobile.Core.Models.Messenger;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using EasyStorage.Common.Infrastructure.Extensions;
using MvvmCross.ViewModels;
using System;

namespace EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;

public class MainViewModel : BaseViewModel
{
    private readonly IUpdateToNewVersionService _updateToNewVersionService;
    private readonly UserLoginService _userLoginService;
    private readonly AutoLogOffService _autoLogOffService;
    private readonly ISignalRService _signalRService;
    private readonly SharedDataService _sharedDataService;
    /// <summary>
    /// The login and logout tokens are released by DisposeEventHandlers; the tenant-settings token
    /// is released by DisposeSubscriptions.
    /// </summary>
    private MvxSubscriptionToken _userLoggedInSubscription;
    private MvxSubscriptionToken _userLoggedOutSubscription;
    private MvxSubscriptionToken _refreshTenantSettingsSubscription;
    private string _appInfo;
    private bool _isLoggedIn;
    private bool _isAdmin;
    private bool _isConvertEnalbed;
    private bool _isMessageContainerVisible;
    private bool _isUpdateAppVisible;
    private bool _isConnectionErrorVisible;
    private IMvxAsyncCommand _updateAppCommand;
    /// <summary>
    /// Starts as an empty model, so SetAppInfo can read UserName before anyone logs in.
    /// </summary>
    private AuthorizationTokenModel _user = new AuthorizationTokenModel();

    public MainViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        IUpdateToNewVersionService updateToNewVersionService,
        UserLoginService userLoginService,
        AutoLogOffService autoLogOffService,
        ISignalRService signalRService,
        SharedDataService sharedDataService
        )
        : base(baseClassAggregatedService)
    {
        _updateToNewVersionService = updateToNewVersionService;
        _userLoginService = userLoginService;
        _autoLogOffService = autoLogOffService;
        _signalRService = signalRService;
        _sharedDataService = sharedDataService;
    }

    /// <summary>
    /// Set by the view; receives the persisted orientation setting when ChangeOrientation runs.
    /// </summary>
    public Action<string> OnChangeOrientationAction { get; set; }

    public override void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
    {
        base.ConfigureSubscriptionsObsoleteInFuture(isAlreadyInitialized);

        // Subscribes only on first initialization, so re-initializing does not add a second
        // handler. The weak reference means the messenger does not keep this view model alive.
        if (!isAlreadyInitialized)
        {
            _refreshTenantSettingsSubscription = BaseClassAggregatedService
                .Messenger
                .Subscribe<SignalRReceivedMessage<MobileNotificationHubConfiguration.RefreshTenantSettingsNotification>>(
                    m =>
                    {
                        // Runs the async refresh off the messenger's callback; failures surface
                        // only through the logging extension below.
                        var dataWasRefreshed = System.Threading.Tasks.Task.Run(async () =>
                        {
                            await _sharedDataService.InitializeAsync(m.Argument.SharedData);
                        });
                        dataWasRefreshed.LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                    },
                    MvxReference.Weak);
        }
    }

    public override void DisposeSubscriptions()
    {
        BaseClassAggregatedService.Messenger.UnsubscribeIfNotNull<SignalRReceivedMessage<MobileNotificationHubConfiguration.RefreshTenantSettingsNotification>>(_refreshTenantSettingsSubscription);
    }

    public void ConfigureEventsAndApplicationInfo()
    {
        ConfigureEvents();
        SetAppInfo();
    }

    public void DisposeEventHandlers()
    {
        BaseClassAggregatedService
            .Messenger
            .UnsubscribeIfNotNull<UserHasBeenLoggedInMessage>(_userLoggedInSubscription);

        BaseClassAggregatedService
            .Messenger
            .UnsubscribeIfNotNull<UserHasBeenLoggedOutMessage>(_userLoggedOutSubscription);

        // Tearing down event handlers also resets any pending progress messages.
        ProgressMessageService.CancellAllProgressMessagesAndReInitializeState();
    }

    private void ConfigureEvents()
    {
        // The login and logout subscriptions use the default reference mode, unlike the explicitly
        // weak tenant-settings subscription.
        _userLoggedInSubscription = BaseClassAggregatedService.Messenger.Subscribe<UserHasBeenLoggedInMessage>(m =>
        {
            SetLoggedInUser(m.User);
            _autoLogOffService.UserInteractedWithApplication().LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        });

        _userLoggedOutSubscription = BaseClassAggregatedService.Messenger.Subscribe<UserHasBeenLoggedOutMessage>(m =>
        {
            // The order matters. LogOutUser clears User first, so SetAppInfo then shows only the
            // tenant part. Navigation and orientation happen before the SignalR disconnect is
            // awaited.
            var r = System.Threading.Tasks.Task.Run(async () =>
            {
                await LogOutUser();
                SetAppInfo();
                ChangeOrientation();
                await DisconnectFromSignalR();
            });

            r.LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        });
    }

    private async System.Threading.Tasks.Task DisconnectFromSignalR()
    {
        await _signalRService.Disconnect();
    }

    public void SetLoggedInUserIfAlreadyLoggedIn()
    {
        // Missing UserData counts as not logged in.
        if (BaseClassAggregatedService.GlobalStateService.UserData?.IsValid ?? false)
        {
            SetLoggedInUser(BaseClassAggregatedService.GlobalStateService.UserData);
        }
    }

    private void SetLoggedInUser(AuthorizationTokenModel user)
    {
        User = user;
        IsAdmin = User.IsAdmin();
        IsLoggedIn = true;
        IsConvertEnabled = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ConvertSettings.Enabled;
        SetAppInfo();
    }

    private void SetAppInfo()
    {
        // "-" shows before server data is loaded. After loading, a null tenant name gives "name /
        // " with a user, or "" without one.
        string s = "-";
        if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
        {
            s = BaseClassAggregatedService.GlobalStateService.ServerSideTenant?.Name;
        }
        if (!string.IsNullOrWhiteSpace(User?.UserName))
        {
            AppInfo = User?.UserName + " / " + s;
            return;
        }
        AppInfo = s ?? "";
    }

    public void LogOutClicked()
    {
        // Rewrites the login settings keeping only the two zone ids; any other saved login fields
        // are dropped.
        var s = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
        BaseClassAggregatedService.PersistentSettingsService.SaveLoginSettings(
            new LoginSettingsModel()
            {
                ControlZoneId = s.ControlZoneId,
                ReceiveZoneId = s.ReceiveZoneId
            });
        _userLoginService.LogOut();
    }

    private async System.Threading.Tasks.Task LogOutUser()
    {
        User = new AuthorizationTokenModel();
        IsAdmin = false;
        IsConvertEnabled = false;
        IsLoggedIn = false;
        // Returns to the login screen if server data was loaded; otherwise returns to server
        // connection setup. History is removed in both cases, so back navigation cannot reach the
        // logged-in screens.
        if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
        {
            await this.ShowViewModelAndRemoveHistory<LoginViewModel>();
        }
        else
        {
            await this.ShowViewModelAndRemoveHistory<ConnectToServerViewModel>();
        }
    }

    public void ChangeOrientation()
    {
        var settings = BaseClassAggregatedService.PersistentSettingsService.GetSettings();
        OnChangeOrientationAction?.Invoke(settings.SelectedScreenOrientation);
    }

    private async System.Threading.Tasks.Task UpdateApp()
    {
        // No update check happens until server data is available.
        if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
        {
            await _updateToNewVersionService.UpdateIfNeeded(false);
        }
    }

    public async System.Threading.Tasks.Task OnUserInteraction()
    {
        await _autoLogOffService.UserInteractedWithApplication();
    }

    public void CancelLogOffTimer()
    {
        _autoLogOffService.CancelLogOffTimer();
    }

    public async System.Threading.Tasks.Task HandleLoggedInUserOnStart()
    {
        // At startup an expired inactivity timeout forces a logout and navigation. Otherwise, a
        // stored valid session is restored.
        if (_autoLogOffService.HasAutoLogOffTimeoutPassed())
        {
            BaseClassAggregatedService?.LoggerLastUserActionsService?.AddEvent("User logged out on start", null);
            _userLoginService.LogOut();
            await LogOutUser();
        }
        else
        {
            SetLoggedInUserIfAlreadyLoggedIn();
        }
    }

    public AuthorizationTokenModel User
    {
        get { return _user; }
        set
        {
            SetProperty(ref _user, value);
        }
    }

    public string AppInfo
    {
        get { return _appInfo; }
        set
        {
            SetProperty(ref _appInfo, value);
        }
    }

    public bool IsLoggedIn
    {
        get { return _isLoggedIn; }
        set
        {
            SetProperty(ref _isLoggedIn, value);
        }
    }

    public bool IsAdmin
    {
        get { return _isAdmin; }
        set
        {
            SetProperty(ref _isAdmin, value);
        }
    }

    public bool IsConvertEnabled
    {
        get { return _isConvertEnalbed; }
        set
        {
            SetProperty(ref _isConvertEnalbed, value);
        }
    }

    private void SetMessageContainerVisibility()
    {
        // The container is visible while either message is; both setters below call this after
        // storing their own value.
        IsMessageContainerVisible = _isUpdateAppVisible || _isConnectionErrorVisible;
    }
    public bool IsMessageContainerVisible
    {
        get { return _isMessageContainerVisible; }
        set
        {
            SetProperty(ref _isMessageContainerVisible, value);
        }
    }
    public bool IsUpdateAppVisible
    {
        get { return _isUpdateAppVisible; }
        set
        {
            SetProperty(ref _isUpdateAppVisible, value);
            SetMessageContainerVisibility();
        }
    }

    public bool IsConnectionErrorVisible
    {
        get { return _isConnectionErrorVisible; }
        set
        {
            SetProperty(ref _isConnectionErrorVisible, value);
            SetMessageContainerVisibility();
        }
    }

    /// <summary>
    /// Created once and reused. NonParallelCommandAsync is used for the update action.
    /// </summary>
    public IMvxAsyncCommand UpdateAppCommand => _updateAppCommand ??= new NonParallelCommandAsync(UpdateApp);
}
