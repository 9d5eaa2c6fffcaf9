/*
 * Bound options carrying the encryption key as text.
 */
using Microsoft.Extensions.Options;

namespace EasyStorage.Common.Infrastructure.Encryption;

public class EncryptionOptions
{
    /// <summary>
    /// Must be Base64 for exactly 32 bytes, as EncryptionService checks.
    /// </summary>
    public string Key { get; set; }
}
