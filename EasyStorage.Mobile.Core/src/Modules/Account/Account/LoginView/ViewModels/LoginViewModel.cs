/*
 * Drives the login screen. It restores remembered credentials and the chosen receiving and
 * quality-control zones, enables the login button only when both fields are filled, and runs the
 * login sequence. Init fills the zone lists from the server zones in global state and applies the
 * locally saved settings; a username change may then overwrite the zones from server-side user
 * settings. DoLogin saves settings, loads shared data, may stop for an app update or an admin SSO
 * redirect, then logs in through UserLoginService and checks the result with
 * LoginValidationService. On success it starts SignalR and configures user properties, and a valid
 * operator is then sent to the operator task groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Common.Modules.Configuration.Tenant;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using MvvmCross.Commands;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private readonly IUserSettingsService _userSettingsService;
        private readonly UserLoginService _userLoginService;
        private readonly IUpdateToNewVersionService _updateToNewVersionService;
        private readonly ISignalRService _signalRService;
        private readonly SharedDataService _sharedDataService;
        private readonly LoginValidationService _loginValidationService;
        private readonly IAdminSsoIntentLoginLauncher _adminSsoIntentLoginLauncher;
  
        public LoginViewModel(
            IBaseClassAggregatedService baseClassAggregatedService, 
            IUserSettingsService userSettingsService, 
            UserLoginService userLoginService, 
            IUpdateToNewVersionService updateToNewVersionService, 
            ISignalRService signalRService, 
            SharedDataService sharedDataService,
            LoginValidationService loginValidationService,
            IAdminSsoIntentLoginLauncher adminSsoIntentLoginLauncher) : base(baseClassAggregatedService)
        {
            _userSettingsService = userSettingsService;
            _userLoginService = userLoginService;
            _updateToNewVersionService = updateToNewVersionService;
            _signalRService = signalRService;
            _sharedDataService = sharedDataService;
            _loginValidationService = loginValidationService;
            _adminSsoIntentLoginLauncher = adminSsoIntentLoginLauncher;
        }

        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // Zones are split by type, and these lists replace the one-item placeholder lists, so
            // EmptyZone is no longer offered once init has run.
            ReceiveZones = BaseClassAggregatedService.GlobalStateService.ServerSideZones.Where(z => z.ZoneTypeId == ZoneType.Receiving).ToList();
            ControlZones = BaseClassAggregatedService.GlobalStateService.ServerSideZones.Where(z => z.ZoneTypeId == ZoneType.QualityControl).ToList();

            var loginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();

            // UserName and Password are stored only when a previous login had RememberCredentials
            // on, because DoLogin copies them in only then. A saved name therefore switches the
            // checkbox back on.
            if (!string.IsNullOrEmpty(loginSettings.UserName))
            {
                UserName = loginSettings.UserName;
                Password = loginSettings.Password;
                RememberCredentials = true;
            }

            // Picks the saved zone by ID and falls back to the first zone when no ID is saved or
            // the saved ID is not in the list; for example, saved ID 7 with zones 3 and 5 selects
            // zone 3.
            var selectedReceiveZone = !loginSettings.ReceiveZoneId.HasValue
                                      ? ReceiveZones.FirstOrDefault()
                                      : ReceiveZones.FirstOrDefault(z => z.Id == loginSettings.ReceiveZoneId) ??
                                        ReceiveZones.FirstOrDefault();

            // With an empty list the selection is null, and the previous value, initially
            // EmptyZone, is kept.
            if (selectedReceiveZone != null)
            {
                ReceiveZone = selectedReceiveZone;
            }

            var selectedcontrolZone = !loginSettings.ControlZoneId.HasValue
                ? ControlZones.FirstOrDefault()
                : ControlZones.FirstOrDefault(z => z.Id == loginSettings.ControlZoneId) ??
                ControlZones.FirstOrDefault();

            if (selectedcontrolZone != null)
            {
                ControlZone = selectedcontrolZone;
            }

            return Task.CompletedTask;
        }

        public async Task OnUserNameChange()
        {
            // Server-side user settings are fetched only when the tenant stores device settings on
            // the server; otherwise the zones restored during init stay as they are.
            if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.UserDeviceSettingsStorageType == UserDeviceSettingsStorageType.Server)
            {
                await this.GetAndSetUserLoginSettings();
            }
        }

        private async Task GetAndSetUserLoginSettings()
        {
            var settings = await _userSettingsService.GetUserSettings(new GetUserSettingsRequest(UserName));

            if (settings.Success && settings.ResponseData != null)
            {
                // If this ID is not in ReceiveZones, FirstOrDefault sets ReceiveZone to null,
                // unlike init, which falls back to the first zone. DoLogin copes with this by
                // reading ReceiveZone?.Id.
                if (settings.ResponseData.ReceiveZoneId > 0)
                {
                    ReceiveZone = ReceiveZones.FirstOrDefault(z => z.Id == settings.ResponseData.ReceiveZoneId);
                }

                if (settings.ResponseData.ControlZoneId > 0)
                {
                    ControlZone = ControlZones.FirstOrDefault(z => z.Id == settings.ResponseData.ControlZoneId);
                }
            }
        }

        private async Task DoLogin()
        {
            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            try
            {
                // The zone IDs are always saved, but credentials are copied in only when
                // RememberCredentials is on.
                var user = new LoginSettingsModel();

                if (RememberCredentials == true)
                {
                    user.UserName = this.UserName;
                    user.Password = this.Password;
                }

                user.ReceiveZoneId = ReceiveZone?.Id;
                user.ControlZoneId = ControlZone?.Id;

                BaseClassAggregatedService.PersistentSettingsService.SaveLoginSettings(user);

                // Loads shared server data first. The branch below depends on whether that load
                // worked, as reported by IsDataFromServerInitialized.
                await _sharedDataService.InitializeAsync(true, true);

                if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
                {
                    // An available update ends the login here. The finally block still hides the
                    // progress message, and the navigation below is skipped.
                    if (await CheckForUpdate())
                    {
                        return;
                    }

                    // Credentials that match the admin SSO rules are handed to the SSO launcher
                    // with the chosen zone IDs instead of going through a password login.
                    if (AdminSsoLoginRules.ShouldRedirectToAdminSso(UserName, Password))
                    {
                        _adminSsoIntentLoginLauncher.RedirectToAdminSso(UserName, ReceiveZone?.Id, ControlZone?.Id);
                        return;
                    }

                    // The progress message is shown only for the password login, and the finally
                    // block hides it whichever path is taken.
                    BaseClassAggregatedService.ProgressMessageService.ShowProgressMessage(
                        BaseClassAggregatedService.LocalizationService.GetString("login_show_progress_message"),
                        startImmediately: false, canDismiss: true);
                    var result = await _userLoginService.LogIn(_userName, _password);
                    // ValidateUserLogin already notifies the user of a refusal, so a failure here
                    // only calls LogOut.
                    if (_loginValidationService.ValidateUserLogin(result))
                    {
                        // SignalR is started before user properties are configured with the zone
                        // IDs, which are null when no zone is selected.
                        await _signalRService.Initialize();
                        await this._userLoginService.ConfigureUserProperties(ControlZone?.Id, ReceiveZone?.Id);
                    }
                    else
                    {
                        this._userLoginService.LogOut();
                    }
                }
                else
                {
                    _userLoginService.LogOut(); //Do odhlášení musí zůstat, pokud by uživatel odeslal HTTP request na server,
                                                //kterým dojde k aktualizaci WebApi klienta (ServerTokens), může dojít k nechtěnému
                                                //odhlášení na jiném místě v aplikaci kód GlobalStateService.IsDataFromServerInitialized.
                }
            }
            finally
            {
                BaseClassAggregatedService.ProgressMessageService.HideProgressMessage();
            }

            // Navigation runs after the try block, once the progress message is hidden, and only
            // when global state holds valid user data for an operator; otherwise the view stays on
            // this screen.
            if ((BaseClassAggregatedService.GlobalStateService.UserData?.IsValid ?? false) &&
                 BaseClassAggregatedService.GlobalStateService.UserData.IsOpertator())
            {
                await this.ShowViewModelAndRemoveHistory<OperatorTasksGroupsViewModel>();
            }
        }

        private void SetLoginButtonState()
        {
            // The button is enabled only when both fields are non-empty. The Clear commands set
            // the fields to null, which also disables it.
            LogInButtonEnabled = !(string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password));
        }
        
        private string _userName = "";
        public string UserName
        {
            get => _userName;
            // Every change, including those made during init and by the Clear commands,
            // re-evaluates the login button state.
            set { SetProperty(ref _userName, value); SetLoginButtonState(); }
        }

        private string _password = "";
        public string Password
        {
            get => _password;
            set { SetProperty(ref _password, value); SetLoginButtonState(); }
        }

        private bool _rememberCredentials;
        public bool RememberCredentials
        {
            get => _rememberCredentials;
            set => SetProperty(ref _rememberCredentials, value);
        }

        private bool _loginButtonEnabled = false;
        public bool LogInButtonEnabled
        {
            get => _loginButtonEnabled;
            set => SetProperty(ref _loginButtonEnabled, value);
        }

        private ICommand _login;
        public ICommand Login
        {
            get
            {
                // The command is created on first access and cached, so each binding receives the
                // same instance.
                _login = _login ?? new MvxAsyncCommand(DoLogin);
                return _login;
            }
        }

        private ICommand _clearUserName;
        public ICommand ClearUserName 
        { 
            get
            {
                _clearUserName = _clearUserName ?? new MvxCommand(ClearUserNameHandler);
                return _clearUserName;
            }
        }

        private void ClearUserNameHandler()
        {
            UserName = null;
        }

        private ICommand _clearPassword;
        public ICommand ClearPassword
        {
            get
            {
                _clearPassword = _clearPassword ?? new MvxCommand(ClearPasswordHandler);
                return _clearPassword;
            }
        }

        private void ClearPasswordHandler()
        {
            Password = null;
        }

        /// <summary>
        /// A single shared placeholder zone gives both pickers a non-null list and selection until
        /// init replaces them.
        /// </summary>
        private static readonly ZoneModel EmptyZone = new();
        private List<ZoneModel> _receiveZones = new List<ZoneModel> { EmptyZone };
        public List<ZoneModel> ReceiveZones
        {
            get => _receiveZones;
            set => SetProperty(ref _receiveZones, value);
        }

        private ZoneModel _receiveZone = EmptyZone;
        public ZoneModel ReceiveZone
        {
            get => _receiveZone;
            set => SetProperty(ref _receiveZone, value);
        }

        private List<ZoneModel> _controlZones = new List<ZoneModel> { EmptyZone };
        public List<ZoneModel> ControlZones
        {
            get => _controlZones; 
            set => SetProperty(ref _controlZones, value);
        }

        private ZoneModel _controlZone = EmptyZone;
        public ZoneModel ControlZone
        {
            get => _controlZone;
            set => SetProperty(ref _controlZone, value);
        }

        /// <summary>
        /// Returns true only when shared data is loaded and UpdateIfNeeded(false) returns true;
        /// DoLogin treats true as the signal to stop the login.
        /// </summary>
        private async Task<bool> CheckForUpdate()
        {
            if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized
                && await _updateToNewVersionService.UpdateIfNeeded(false))
            {
                return true;
            }

            return false;
        }
    }
}
