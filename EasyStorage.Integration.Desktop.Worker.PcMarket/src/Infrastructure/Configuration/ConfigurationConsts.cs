/*
 * Holds the fixed file name of this worker's JSON settings file.
 */
namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Infrastructure.Configuration
{
    public static class ConfigurationConsts
    {
        public const string SettingsFileName = "settings.integration.desktop.worker.pcmarket.json";
    }
}
