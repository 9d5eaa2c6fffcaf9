/*
 * Holds the file name of the worker's JSON settings.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Configuration
{
    public static class ConfigurationConsts
    {
        public const string SettingsFileName = "settings.integration.desktop.worker.navireo.json ";
    }
}
