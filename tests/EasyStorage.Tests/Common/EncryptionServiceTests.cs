/*
 * Checks that EncryptionService round trips text under a random base64 key given through options,
 * refuses a cipher with its last byte cut off, and refuses a key of any length other than 32
 * bytes.
 */
using System.Security.Cryptography;
using EasyStorage.Common.Infrastructure.Encryption;
using Microsoft.Extensions.Options;

namespace EasyStorage.Tests.Common;

public class EncryptionServiceTests
{
    /// <summary>
    /// keyLength counts bytes: 32 bytes are 256 bits, while the 16 used below are 128.
    /// </summary>
    private static EncryptionService CreateService(int keyLength = 32) =>
        new(Options.Create(new EncryptionOptions { Key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(keyLength)) }));

    [Fact]
    public void Encrypted_text_decrypts_to_itself_and_a_cut_cipher_is_refused()
    {
        var service = CreateService();

        var encrypted = service.Encrypt("sql-password");

        Assert.NotEqual("sql-password", encrypted.Value);
        Assert.Equal("sql-password", service.Decrypt(encrypted));
        // Drops the last byte of the decoded cipher, after which Decrypt must throw a
        // CryptographicException or a subclass of it.
        var cut = Convert.FromBase64String(encrypted.Value)[..^1];
        Assert.ThrowsAny<CryptographicException>(() => service.Decrypt(new EncryptedString(Convert.ToBase64String(cut))));
    }

    [Fact]
    public void A_key_that_is_not_256_bits_is_refused()
    {
        Assert.Throws<ArgumentException>(() => CreateService(16));
    }
}
