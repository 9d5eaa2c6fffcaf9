/*
 * Holds the master key as Base64 text, which must decode to exactly 32 bytes.
 */
namespace EasyStorage.Common.Infrastructure.Encryption;

public class EncryptionOptions
{
    public string Key { get; set; }
}
