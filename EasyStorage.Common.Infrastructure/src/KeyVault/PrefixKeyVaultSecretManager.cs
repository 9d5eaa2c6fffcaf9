/*
 * Loads only the vault secrets whose names start with a given prefix and turns each name into a
 * configuration key with that prefix removed.
 */
using Azure.Extensions.AspNetCore.Configuration.Secrets;
using Azure.Security.KeyVault.Secrets;
using Microsoft.Extensions.Configuration;

namespace EasyStorage.Common.Infrastructure.KeyVault
{
    public class PrefixKeyVaultSecretManager : KeyVaultSecretManager
    {
        private readonly string _prefix;

        public PrefixKeyVaultSecretManager(string prefix)
        {
            // A null prefix becomes empty, so every secret loads and keeps its full name.
            _prefix = prefix ?? "";
        }

        public override bool Load(SecretProperties properties)
            => properties.Name.StartsWith(_prefix);

        /// <summary>
        /// With prefix "App-", the secret "App-Db--Conn" becomes key "Db:Conn", because "--" is
        /// swapped for the configuration section delimiter.
        /// </summary>
        public override string GetKey(KeyVaultSecret secret)
            => secret.Name.Substring(_prefix.Length, secret.Name.Length - _prefix.Length)
                .Replace("--", ConfigurationPath.KeyDelimiter);
    }
}
