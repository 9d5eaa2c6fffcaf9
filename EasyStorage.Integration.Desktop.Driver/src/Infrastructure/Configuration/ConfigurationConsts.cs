/*
 * Holds the names of the two JSON settings files that are read at startup from the installed
 * driver directory.
 */
namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;

public static class ConfigurationConsts
{
    public const string InstanceSettingsFileName = "instance.settings.integration.desktop.driver.json";
    public const string SettingsFileName = "settings.integration.desktop.driver.json";
}
