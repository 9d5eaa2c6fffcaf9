/*
 * Backs the settings screen: LoadData fills the bindable properties from persisted settings, login
 * settings and, for a valid user, the server-side zone lists. Save writes the edited values back,
 * stores zone choices and, for a valid user, updates the current control zone settings and
 * possibly cloud-stored user settings. It then either reinitializes shared data and logs out, or
 * closes the screen. CheckForUpdate makes sure server data is initialized before forcing a version
 * update check.
 */
using System.Linq;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Modules.Configuration.Tenant;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Infrastructure.Url;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Configuration.SettingsView.ViewModels;

public class SettingsViewModel : BaseViewModel
{
    readonly UserLoginService _userLoginService;
    readonly SharedDataService _sharedDataService;
    readonly IUserSettingsService _userSettingsService;
    readonly IUpdateToNewVersionService _updateToNewVersionService;
    readonly AppVersionService _appVersionService;

    /// <summary>
    /// Placeholder items, so the pickers have something to bind to before LoadData runs. Save
    /// compares the zone selections to EmptyZone by reference to tell "nothing chosen" apart from a
    /// real zone.
    /// </summary>
    static readonly NameValuePair<string> EmptyOrientation = new NameValuePair<string>(null, null);
    static readonly ZoneModel EmptyZone = new ZoneModel();

    ICommand _cancel;
    ICommand _save;
    ICommand _clearUrl;

    bool _isZoneAndTypeVisible;

    List<NameValuePair<string>> _orientationList = new() { EmptyOrientation };

    public List<NameValuePair<string>> OrientationList {
        get => _orientationList;
        set => SetProperty(ref _orientationList, value);
    }

    NameValuePair<string> _orientation = EmptyOrientation;

    public NameValuePair<string> Orientation {
        get => _orientation;
        set => SetProperty(ref _orientation, value);
    }

    string _appUrl = "";

    public string AppUrl {
        get => _appUrl;
        set => SetProperty(ref _appUrl, value);
    }

    public bool IsZoneAndTypeVisible {
        get => _isZoneAndTypeVisible;
        set => SetProperty(ref _isZoneAndTypeVisible, value);
    }

    List<ZoneModel> _receiveZones = [EmptyZone];

    public List<ZoneModel> ReceiveZones {
        get => _receiveZones;
        set => SetProperty(ref _receiveZones, value);
    }

    ZoneModel _receiveZone = EmptyZone;

    public ZoneModel ReceiveZone {
        get => _receiveZone;
        set => SetProperty(ref _receiveZone, value);
    }

    List<ZoneModel> _controlZones = [EmptyZone];

    public List<ZoneModel> ControlZones {
        get => _controlZones;
        set => SetProperty(ref _controlZones, value);
    }

    ZoneModel _controlZone = EmptyZone;

    public ZoneModel ControlZone {
        get => _controlZone;
        set => SetProperty(ref _controlZone, value);
    }

    /// <summary>
    /// Starts at 10 until LoadData copies the stored value; Save clamps it to the range 1 to 10.
    /// </summary>
    int _controlPopupDuration = 10;

    public int ControlPopupDuration {
        get => _controlPopupDuration;
        set => SetProperty(ref _controlPopupDuration, value);
    }

    string _applicationVersion = "";

    public string ApplicationVersion {
        get => _applicationVersion;
        set => SetProperty(ref _applicationVersion, value);
    }

    public SettingsViewModel(
        IBaseClassAggregatedService baseClassAggregatedService,
        UserLoginService userLoginService,
        SharedDataService sharedDataService,
        IUserSettingsService userSettingsService,
        IUpdateToNewVersionService updateToNewVersionService,
        AppVersionService appVersionService)
        : base(baseClassAggregatedService)
    {
        _userLoginService = userLoginService;
        _sharedDataService = sharedDataService;
        _userSettingsService = userSettingsService;
        _updateToNewVersionService = updateToNewVersionService;
        _appVersionService = appVersionService;
    }

    public void LoadData()
    {
        var settings = BaseClassAggregatedService.PersistentSettingsService.GetSettings();
        var loginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
        AppUrl = settings.ApiUrl;
        ControlPopupDuration = settings.ControlPopupDuration;
        // The display names are localized, but the values are the fixed strings that are persisted
        // and compared against SelectedScreenOrientation.
        OrientationList = [
            new NameValuePair<string>(BaseClassAggregatedService.LocalizationService.GetString("settings_screen_orientation_portrait"),
                "Portrait"),
            new NameValuePair<string>(BaseClassAggregatedService.LocalizationService.GetString("settings_screen_orientation_portrait_reverse"),
                "ReversePortrait"),
            new NameValuePair<string>(BaseClassAggregatedService.LocalizationService.GetString("settings_screen_orientation_landscape"),
                "Landscape"),
            new NameValuePair<string>(BaseClassAggregatedService.LocalizationService.GetString("settings_screen_orientation_landscape_reverse"),
                "ReverseLandscape")
        ];
        // An unknown or empty stored orientation falls back to the first entry, Portrait.
        Orientation = OrientationList.FirstOrDefault(l => l.Value == settings.SelectedScreenOrientation) ??
                      OrientationList.First();
        
        // Left null when GetVersion returns null.
        ApplicationVersion = _appVersionService.GetVersion()?.ShortVersionWithBranchName;
        
        // Zones are only loaded for valid user data; otherwise the zone pickers are hidden and
        // keep whatever selection they already had.
        if (BaseClassAggregatedService.GlobalStateService.UserData.IsValid)
        {
            ReceiveZones = BaseClassAggregatedService.GlobalStateService.ServerSideZones.Where(z => z.ZoneTypeId == ZoneType.Receive).ToList();
            ControlZones = BaseClassAggregatedService.GlobalStateService.ServerSideZones.Where(z => z.ZoneTypeId == ZoneType.Control).ToList();
            // Uses the stored zone id if it is among the receive zones, else the first one. For
            // example, a stored id 7 with no receive zone 7 selects the first receive zone. With
            // no receive zones the result is null and ReceiveZone is left unchanged.
            var receiveZone = !loginSettings.ReceiveZoneId.HasValue
                ? ReceiveZones.FirstOrDefault()
                : (ReceiveZones.FirstOrDefault(z => z.Id == loginSettings.ReceiveZoneId) ?? ReceiveZones.FirstOrDefault());
            if (receiveZone != null)
            {
                ReceiveZone = receiveZone;
            }
            var controlZone = !loginSettings.ControlZoneId.HasValue
                ? ControlZones.FirstOrDefault()
                : (ControlZones.FirstOrDefault(z => z.Id == loginSettings.ControlZoneId) ?? ControlZones.FirstOrDefault());
            if (controlZone != null)
            {
                ControlZone = controlZone;
            }

            IsZoneAndTypeVisible = true;
        }
        else
        {
            IsZoneAndTypeVisible = false;
        }
    }

    /// <summary>
    /// Hides the soft keyboard before closing, without saving anything.
    /// </summary>
    public ICommand Cancel => _cancel = new MvxAsyncCommand(async () =>
    {
        BaseClassAggregatedService.KeyboardService.HideKeyboard();
        await Close();
    });

    public ICommand Save => _save ??= new MvxAsyncCommand(async () =>
    {
        // AppUrl keeps the schema-normalized form, while the stored ApiUrl additionally has
        // localhost replaced for the Android emulator host.
        AppUrl = AppUrl.GetUrlWithSchemaIfValid();
        var settings = BaseClassAggregatedService.PersistentSettingsService.GetSettings();
        settings.ApiUrl = AndroidEmulatorUrlHelper.ReplaceLocalhostWithAndroidHostMachine(AppUrl);
        // Clamps out-of-range input, e.g. 0 becomes 1 and 15 becomes 10; writing the property back
        // also updates the bound field.
        if (ControlPopupDuration < 1)
        {
            ControlPopupDuration = 1;
        }
        else if (ControlPopupDuration > 10)
        {
            ControlPopupDuration = 10;
        }

        settings.ControlPopupDuration = ControlPopupDuration;
        settings.SelectedScreenOrientation = Orientation.Value!;

        var logoutToChangeSettings =
            (string.IsNullOrEmpty(settings.ApiUrl) || BaseClassAggregatedService.PersistentSettingsService.GetSettings().ApiUrl?.ToLower() != settings.ApiUrl?.ToLower() && !string.IsNullOrWhiteSpace(settings.ApiUrl)) ||
            BaseClassAggregatedService.PersistentSettingsService.GetSettings().SelectedScreenOrientation != settings.SelectedScreenOrientation;

        BaseClassAggregatedService.PersistentSettingsService.SaveSettings(settings);

        // Updates the global logger context so later log entries carry the new API URL.
        BaseClassAggregatedService.GlobalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileApiUrl", settings.ApiUrl));

        var loginSettings = BaseClassAggregatedService.PersistentSettingsService.GetLoginSettings();
        // While the EmptyZone placeholder is still selected, the previously stored id is kept
        // instead of being overwritten.
        loginSettings.ReceiveZoneId = ReferenceEquals(ReceiveZone, EmptyZone) ? loginSettings.ReceiveZoneId : ReceiveZone?.Id;
        loginSettings.ControlZoneId = ReferenceEquals(ControlZone, EmptyZone) ? loginSettings.ControlZoneId : ControlZone?.Id;
        BaseClassAggregatedService.PersistentSettingsService.SaveLoginSettings(loginSettings);

        if (BaseClassAggregatedService.GlobalStateService.UserData.IsValid)
        {
            if (ControlZone != null)
            {
                // Passes the first control zone settings entry matching the chosen zone, or null
                // if the tenant settings have none for it.
                BaseClassAggregatedService.GlobalStateService.SetCurrentUserControlZoneSettings(BaseClassAggregatedService.GlobalStateService
                    .ServerSideTenantSettings.ControlSettings.ControlZoneSettings.FirstOrDefault(p =>
                        p.ControlZoneId == ControlZone.Id));
            }
            // When the tenant stores device settings in the cloud, the user's receive and control
            // zone ids are also sent to the server.
            if (BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.UserDeviceSettingsStorageType ==
                UserDeviceSettingsStorageType.Cloud && ControlZone != null && ReceiveZone != null)
            {
                await _userSettingsService.SaveCurrentUserSettings(BaseClassAggregatedService.GlobalStateService.UserData.Id, ReceiveZone.Id, ControlZone.Id);
            }
        }

        BaseClassAggregatedService.KeyboardService.HideKeyboard();
        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("settings_saved"));
        // A changed URL or orientation forces a fresh shared-data load and a logout instead of
        // simply closing the screen.
        if (logoutToChangeSettings)
        {
            await _sharedDataService.InitializeAsync(force: true);
            _userLoginService.LogOut();
        }
        else
        {
            await Close();
        }
    });

    /// <summary>
    /// Clears the URL field; a new command is created on each read of the property.
    /// </summary>
    public ICommand ClearUrl => _clearUrl = new MvxCommand(() => AppUrl = null);

    /// <summary>
    /// Tries one forced initialization if server data is missing, and only runs the forced update
    /// check when that data is then available.
    /// </summary>
    public async Task CheckForUpdate()
    {
        if (!BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
        {
            await _sharedDataService.InitializeAsync(force: true);
        }

        if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
        {
            await _updateToNewVersionService.UpdateIfNeeded(forceUpdate: true);
        }
    }
}
