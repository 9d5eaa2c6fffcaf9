/*
 * Holds a ciphertext string, keeping it apart from plain strings by type.
 */
namespace EasyStorage.Common.Infrastructure.Encryption;

public class EncryptedString
{
    public EncryptedString(string value) { Value = value; }

    public string Value { get; }
}
