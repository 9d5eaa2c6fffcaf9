/*
 * Reads and writes app settings and login details in the key-value store exposed by
 * CrossSettings.Current. Each key is the name of its own constant, so renaming a constant leaves
 * values saved under the old name unread. Nullable zone ids are written as a placeholder integer
 * and turned back into null when read.
 */
using EasyStorage.Mobile.Core.Models.Settings;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace EasyStorage.Mobile.Core.Infrastructure.Settings
{
    public class PersistentSettingsService : IPersistentSettingsService
    {
        private const string SettingsApiUrlKey = nameof(SettingsApiUrlKey);
        private const string SettingsSelectedScreenOrientation = nameof(SettingsSelectedScreenOrientation);
        private const string SettingsLoginUserName = nameof(SettingsLoginUserName);
        private const string SettingsLoginPassword = nameof(SettingsLoginPassword);
        private const string SettingReceiveZoneId = nameof(SettingReceiveZoneId);
        private const string SettingControlZoneId = nameof(SettingControlZoneId);
        private const string ControlPopupDuration = nameof(ControlPopupDuration);
        /// <summary>
        /// Stands for a null zone id, because the store holds plain ints. A null id is saved as -1
        /// and loaded back as null, so a real zone id of -1 would also come back as null.
        /// </summary>
        private const int DefaultNullableIntPlaceholder = -1;
        /// <summary>
        /// Resolved on every access rather than cached.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        public void SaveSettings(PersistentSettingsModel persistentSettingsModel)
        {
            AppSettings.AddOrUpdateValue(SettingsApiUrlKey, persistentSettingsModel.ApiUrl);
            AppSettings.AddOrUpdateValue(SettingsSelectedScreenOrientation, persistentSettingsModel.SelectedScreenOrientation);
            AppSettings.AddOrUpdateValue(ControlPopupDuration, persistentSettingsModel.ControlPopupDuration);
        }

        public PersistentSettingsModel GetSettings()
        {
            var persistentSettingsModel = new PersistentSettingsModel
            {
                ApiUrl = AppSettings.GetValueOrDefault(SettingsApiUrlKey, string.Empty)?.Trim(),
                SelectedScreenOrientation = AppSettings.GetValueOrDefault(SettingsSelectedScreenOrientation, PersistentSettingsModel.SelectedScreenOrientationType.Portrait),
                ControlPopupDuration = AppSettings.GetValueOrDefault(ControlPopupDuration, 10),
            };

            return persistentSettingsModel;
        }

        public void SaveLoginSettings(LoginSettingsModel settingsModel)
        {
            AppSettings.AddOrUpdateValue(SettingsLoginUserName, settingsModel.UserName);
            AppSettings.AddOrUpdateValue(SettingsLoginPassword, settingsModel.Password);
            // A null zone id is saved as -1, so each zone key always holds an int.
            AppSettings.AddOrUpdateValue(SettingReceiveZoneId, settingsModel.ReceiveZoneId ?? DefaultNullableIntPlaceholder);
            AppSettings.AddOrUpdateValue(SettingControlZoneId, settingsModel.ControlZoneId ?? DefaultNullableIntPlaceholder);
        }

        public LoginSettingsModel GetLoginSettings()
        {
            var loginSettingsModel = new LoginSettingsModel
            {
                UserName = AppSettings.GetValueOrDefault(SettingsLoginUserName, string.Empty),
                Password = AppSettings.GetValueOrDefault(SettingsLoginPassword, string.Empty),
            };

            var receiveZone = AppSettings.GetValueOrDefault(SettingReceiveZoneId, DefaultNullableIntPlaceholder);
            // Turns the placeholder back into null; any other number, including 0, is kept as it
            // is.
            loginSettingsModel.ReceiveZoneId = receiveZone == DefaultNullableIntPlaceholder ? null : receiveZone;
            var controlZone = AppSettings.GetValueOrDefault(SettingControlZoneId, DefaultNullableIntPlaceholder);
            loginSettingsModel.ControlZoneId = controlZone == DefaultNullableIntPlaceholder ? null : controlZone;

            return loginSettingsModel;
        }
    }
}
