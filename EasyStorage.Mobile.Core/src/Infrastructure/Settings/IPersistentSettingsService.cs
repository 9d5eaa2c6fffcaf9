/*
 * Declares two save/get pairs: one for general persistent settings and one for login settings,
 * each kept as its own model.
 */
using EasyStorage.Mobile.Core.Models.Settings;

namespace EasyStorage.Mobile.Core.Infrastructure.Settings;

public interface IPersistentSettingsService
{
    void SaveSettings(PersistentSettingsModel persistentSettingsModel);
    PersistentSettingsModel GetSettings();
    void SaveLoginSettings(LoginSettingsModel settingsModel);
    LoginSettingsModel GetLoginSettings();
}
