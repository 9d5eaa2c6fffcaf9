/*
 * Builds the per-environment Android settings file name, e.g. environment "Dev" gives
 * settings.mobile.android.Dev.json.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.Configuration;

public class ConfigurationConsts
{
    public static string GetSettingsFileName(string environmentName) => $"settings.mobile.android.{environmentName}.json";
}
