/*
 * Holds the fixed file name of this worker's JSON settings.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Configuration;

public static class ConfigurationConsts
{
	public const string SettingsFileName = "settings.integration.desktop.worker.subiekt.json";
}
