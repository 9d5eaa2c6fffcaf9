/*
 * Settable vault URL and prefix text, bound as options.
 */
namespace EasyStorage.Common.Infrastructure.KeyVault
{
    public class KeyVaultOptions
    {
        public string EnvironmentWithApplicationPrefix { get; set; }
        public string Url { get; set; }
    }
}
