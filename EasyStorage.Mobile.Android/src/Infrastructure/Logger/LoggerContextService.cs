/*
 * Stamps the global logging scope with build, API and device details so later log events carry
 * them. AddDefaultContext reads the persisted settings, the app version, the Android build fields
 * and the device id once, and stores each as a named property.
 */
using Android.OS;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Settings;

namespace EasyStorage.Mobile.Android.Infrastructure.Logger
{
    public class LoggerContextService
    {
        private readonly AppVersionService _versionService;
        private readonly IPersistentSettingsService _persistentSettingsService;
        private readonly IGlobalStateService _globalStateService;
        private readonly IDeviceInfo _deviceInfo;

        public LoggerContextService(AppVersionService versionService, IPersistentSettingsService persistentSettingsService,
            IGlobalStateService globalStateService, IDeviceInfo deviceInfo)
        {
            _versionService = versionService;
            _persistentSettingsService = persistentSettingsService;
            _globalStateService = globalStateService;
            _deviceInfo = deviceInfo;
        }

        public void AddDefaultContext()
        {
            // Settings are read at call time, so a later change to the API URL does not reach the
            // logging context until this method runs again.
            var settings = _persistentSettingsService.GetSettings();

            // GetVersion is assumed to return non-null here; a null result throws before any
            // property is set.
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("Build",_versionService.GetVersion()!.InformationalVersion));
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileApiUrl", settings.ApiUrl));

            // The SDK level, release string, brand and model come straight from the static Android
            // Build fields of the running device.
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileSystemSdk", Build.VERSION.SdkInt));
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileSystemRelease", Build.VERSION.Release));
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileBrand", Build.Brand));
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileModel", Build.Model));
            _globalStateService.LoggerContextGlobalScopeProvider.SetProperty(new LoggerContextProperty("MobileDeviceId", _deviceInfo.GetDeviceId()));
        }
    }
}
