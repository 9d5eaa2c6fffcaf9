/*
 * Typed wrapper for cipher text, keeping it apart from plain strings.
 */
namespace EasyStorage.Common.Infrastructure.Encryption;

public class EncryptedString
{
    public EncryptedString(string value)
    {
        Value = value;
    }

    public string Value { get; }
}
