/*
 * Signs the user in to the mobile app, either with a user name and password or with an admin SSO
 * code, and signs them out. Both login paths fetch a token through IClientTokenService and pass
 * the access token to HandleAccessToken. That method reads the user id, email, name and roles from
 * the JWT claims, rejects users without the operator role, stores the user in global state and
 * tags the logger context. Password login may first require the user to accept legal documents and
 * then asks for the token again. Failed logins end in LogOut, which clears global state and logger
 * properties, closes dialogs on the UI thread and publishes a logged-out message.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Modules.Configuration.Tenant;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Models.Messenger;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;

public class UserLoginService
{
    private readonly IClientTokenService _clientTokenService;
    private readonly IMvxMessenger _messenger;
    private readonly IGlobalStateService _globalStateService;
    private readonly ILoggerService<UserLoginService> _loggerService;
    private readonly IDialogService _dialogService;
    private readonly IUserLoginNotificationService _userLoginNotificationService;
    private readonly IDeviceInfo _deviceInfo;
    private readonly IUserSettingsService _userSettingsService;
    private readonly IMainThreadSafeDispatcher _dispatcher;

    public UserLoginService(IClientTokenService clientTokenService, IMvxMessenger messenger,
        IGlobalStateService globalStateService, ILoggerService<UserLoginService> loggerService,
        IDialogService dialogService, IMainThreadSafeDispatcher dispatcher,
        IUserLoginNotificationService userLoginNotificationService, IDeviceInfo deviceInfo,
        IUserSettingsService userSettingsService)
    {
        _clientTokenService = clientTokenService;
        _messenger = messenger;
        _globalStateService = globalStateService;
        _loggerService = loggerService;
        _dialogService = dialogService;
        _dispatcher = dispatcher;
        _userLoginNotificationService = userLoginNotificationService;
        _deviceInfo = deviceInfo;
        _userSettingsService = userSettingsService;
    }

    /// <summary>
    /// Returns HandleAccessToken's result when a usable access token arrives, and IsNotAllowed when
    /// documents remain unaccepted after the second request. In every other case it logs out and
    /// reports InvalidUserNameOrPassword.
    /// </summary>
    public async Task<LoginResult> LogIn(string userName, string password)
    {
        var tokenResult = await _clientTokenService.GetToken(userName, password);

        if (tokenResult.Success && tokenResult.ResponseData != null)
        {
            var getLegalDocumentsUserAcceptanceStatusResponse = tokenResult.ResponseData;
            // The ?.Any() == true test treats a null document list the same as an empty one, so no
            // dialog is shown in either case.
            if (getLegalDocumentsUserAcceptanceStatusResponse.NotAcceptedLegalDocuments?.Any() == true)
            {
                // The dialog returns the ids the user accepted. Those ids go with a second token
                // request, whose result replaces tokenResult.
                var notAcceptedLegalDocumentIds = await _userLoginNotificationService.ShowAcceptLegalDocumentsDialog(
                    userName, password,
                    getLegalDocumentsUserAcceptanceStatusResponse.NotAcceptedLegalDocuments);

                tokenResult = await _clientTokenService.GetTokenAndAcceptLegalDocuments(userName, password,
                    notAcceptedLegalDocumentIds);
                
                // A successful response that still lists unaccepted documents stops the login
                // here, without calling LogOut.
                if (tokenResult.Success && tokenResult.ResponseData?.NotAcceptedLegalDocuments?.Any() == true)
                {
                    return LoginResult.IsNotAllowed;
                }
            }
            
            // Reached both directly and after the acceptance round. A missing or blank access
            // token falls through to the failure handling below.
            if (tokenResult.Success && !string.IsNullOrWhiteSpace(tokenResult.ResponseData?.AccessToken))
            {
                var handleResult = HandleAccessToken(tokenResult.ResponseData.AccessToken);

                // Only a completed login is logged, together with the device architecture.
                if (handleResult == LoginResult.UserLoggedIn)
                {
                    var deviceArchitecture = _deviceInfo.GetDeviceArchitecture();
                    _loggerService.CreateEvent($"User logged in. OS Architecture: {deviceArchitecture}").LogInfo();
                }

                return handleResult;
            }
        }

        // Only a 400 response that carries a client error exception is logged as bad credentials.
        // Other failures are not logged here, but they still reach LogOut.
        if (tokenResult.StatusCode == HttpStatusCode.BadRequest && tokenResult.ClientErrorException != null)
        {
            _loggerService.CreateEvent($"Invalid user name or password")
                .AddException(tokenResult.ClientErrorException)
                .LogWarning();
        }

        // Clears any partial login state before the failure is reported.
        LogOut();
        return LoginResult.InvalidUserNameOrPassword;
    }

    public async Task<LoginResult> LogInWithAdminSsoCode(string code)
    {
        // Empty or blank codes are rejected without calling the token service.
        if (string.IsNullOrWhiteSpace(code))
        {
            return LoginResult.InvalidUserNameOrPassword;
        }

        var tokenResult = await _clientTokenService.GetAdminSsoToken(code);

        if (tokenResult.Success && tokenResult.ResponseData != null &&
            !string.IsNullOrWhiteSpace(tokenResult.ResponseData.AccessToken))
        {
            return HandleAccessToken(tokenResult.ResponseData.AccessToken);
        }

        LogOut();
        return LoginResult.InvalidUserNameOrPassword;
    }
    
    private LoginResult HandleAccessToken(string accessToken)
    {
        //we use only unauthenticated id here we need token only
        var token = new JwtSecurityToken(accessToken);
        // JwtSecurityToken parses the compact token string, so a malformed string throws before
        // this point. A missing nameid claim refuses the login, and a value that is not a Guid
        // makes Guid.Parse below throw.
        var userIdBasicClaim = token.Claims.FirstOrDefault(c => c.Type == "nameid")?.Value;
        if (userIdBasicClaim == null)
        {
            return LoginResult.InvalidUserNameOrPassword;
        }

        // Email and UserName are null when their claims are absent. Roles collects every role
        // claim and is an empty list when there are none.
        var user = new AuthorizationTokenModel
        {
            Id = Guid.Parse(userIdBasicClaim),
            Email = token.Claims.FirstOrDefault(c => c.Type == "email")?.Value,
            UserName = token.Claims.FirstOrDefault(c => c.Type == "unique_name")?.Value,
            Roles = token.Claims.Where(c => c.Type == "role")
                .Select(c => c.Value)
                .ToList(),
            Token = accessToken
        };

        // This check runs before any global state is written, so a rejected user leaves the
        // existing state untouched.
        if (!user.IsOpertator())
        {
            return LoginResult.UserDoesntHaveOperatorRole;
        }

        // User data and logger properties are set even when IsValid is false; only the published
        // message depends on validity.
        _globalStateService.SetLoggedInUserData(user);
        _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(
            new LoggerContextProperty("UserId", user.Id));
        _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(
            new LoggerContextProperty(nameof(user.UserName), user.UserName));

        if (user.IsValid)
        {
            // Subscribers hear of the login only for a valid user, but the method returns
            // UserLoggedIn either way.
            _messenger.Publish(new UserHasBeenLoggedInMessage(this, user));
        }

        return LoginResult.UserLoggedIn;
    }
    
    public async Task ConfigureUserProperties(int? controlZoneId, int? receiveZoneId)
    {
        // Example: controlZoneId null or 0 matches nothing, so null is stored. A value of 5 stores
        // the entry whose ControlZoneId is 5, or null if there is none.
        _globalStateService.SetCurrentUserControlZoneSettings(_globalStateService.ServerSideTenantSettings.ControlSettings.ControlZoneSettings
            .FirstOrDefault(p => controlZoneId is >0 && p.ControlZoneId == controlZoneId.GetValueOrDefault()));
        
        // Settings are saved only when both zone ids are present and the tenant keeps device
        // settings on the server. The save reads UserData.Id, so it expects a logged-in user, and
        // its result is not inspected.
        if (receiveZoneId != null && controlZoneId != null && _globalStateService.ServerSideTenantSettings.MobileSettings.UserDeviceSettingsStorageType == UserDeviceSettingsStorageType.Server)
        {
           //save user settings to server
           await _userSettingsService.SaveCurrentUserSettings(_globalStateService.UserData.Id,
               receiveZoneId, controlZoneId);
        }
    }

    public void LogOut()
    {
        // User data is cleared first, so IsUserLoggedIn already reports false while the dialogs
        // are still closing.
        _globalStateService.SetLoggedInUserData(null);
        _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(
            new LoggerContextProperty("UserId", string.Empty));
        _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(
            new LoggerContextProperty(nameof(AuthorizationTokenModel.UserName), string.Empty));

        // The call is not awaited, so LogOut returns without waiting for the dialogs to close or
        // for the message to be published.
        _dispatcher.RunOnUIThread(async () => 
        {
            try
            {
                await _dialogService.CloseAllDialogs();
            }

            finally
            {
                // Because this sits in finally, the logged-out message is published even if
                // closing the dialogs throws.
                _messenger.Publish(new UserHasBeenLoggedOutMessage(this));
            }
        });
    }

    public bool IsUserLoggedIn()
    {
        // False when no user data is stored or when the stored user is not valid.
        return _globalStateService.UserData?.IsValid == true;
    }

    /// <summary>
    /// IsNotAllowed comes only from LogIn, when legal documents remain unaccepted.
    /// </summary>
    public enum LoginResult
    {
        UserLoggedIn,
        InvalidUserNameOrPassword,
        UserDoesntHaveOperatorRole,
        IsNotAllowed
    }
}
