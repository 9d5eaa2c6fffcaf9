/*
 * Holds the JSON settings file name as a compile-time constant.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Configuration;

public static class ConfigurationConsts
{
    public const string SettingsFileName = "settings.integration.desktop.worker.xl.json";
}
