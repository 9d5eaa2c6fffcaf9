/*
 * Encrypts strings with AES-256 in CBC mode and computes deterministic HMAC-SHA256 hashes. It uses
 * two subkeys derived once in the constructor from a 32-byte master key. Encrypt puts a fresh
 * random IV before the cipher bytes and Base64-encodes both, and Decrypt splits them at the IV
 * length. Blank input gives null from every method.
 */
namespace EasyStorage.Common.Infrastructure.Encryption;

using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class EncryptionService
{
    private readonly byte[] _encKey; // for AES encryption
    private readonly byte[] _macKey; // for HMAC hashing (deterministic)
    /// <summary>
    /// Checks run in order: a missing key throws ArgumentNullException, bad Base64 throws
    /// FormatException from Convert, and any length other than 32 bytes throws ArgumentException.
    /// </summary>
    public EncryptionService(IOptions<EncryptionOptions> encryptionOptionsConfigurationOptions)
    {
        var base64 = encryptionOptionsConfigurationOptions.Value.Key;

        if (string.IsNullOrEmpty(base64))
        {
            throw new ArgumentNullException(nameof(EncryptionOptions.Key));
        }

        var master = Convert.FromBase64String(base64);
        if (master.Length != 32) throw new ArgumentException("EncryptionKey must be 32 bytes (256-bit key).");

        // Derive domain-separated subkeys
        _encKey = DeriveKey(master, "EasyStorage:enc:v1");
        // Changing either label changes its subkey, so existing cipher text no longer decrypts and
        // stored hashes no longer match.
        _macKey = DeriveKey(master, "EasyStorage:mac:v1");
    }

    public EncryptedString Encrypt(string plainText)
    {
        if (string.IsNullOrWhiteSpace(plainText))
            return null;

        using var aes = Aes.Create();
        aes.Key = _encKey;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.GenerateIV();

        using var enc = aes.CreateEncryptor();
        using var ms = new MemoryStream();

        // Output format: [IV(16)] + [CIPHERTEXT]
        ms.Write(aes.IV, 0, aes.IV.Length);

        // Both streams must close before ms.ToArray so the final padded block gets written, and
        // ToArray still works on the closed MemoryStream. For example, five ASCII characters pad
        // to 16 bytes; with the 16-byte IV that makes 32 bytes, or 44 Base64 characters.
        using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
        using (var sw = new StreamWriter(cs))
        {
            sw.Write(plainText);
        }

        return new EncryptedString(Convert.ToBase64String(ms.ToArray()));
    }

    public string Decrypt(EncryptedString cipherText)
    {
        if (string.IsNullOrWhiteSpace(cipherText?.Value))
            return null;

        var fullCipher = Convert.FromBase64String(cipherText.Value);

        using var aes = Aes.Create();
        aes.Key = _encKey;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        // Extract IV (first 16 bytes)
        var iv = new byte[aes.IV.Length];
        Array.Copy(fullCipher, 0, iv, 0, iv.Length);
        aes.IV = iv;

        // Remaining is ciphertext
        var cipher = new byte[fullCipher.Length - iv.Length];
        Array.Copy(fullCipher, iv.Length, cipher, 0, cipher.Length);

        using var dec = aes.CreateDecryptor();
        using var ms = new MemoryStream(cipher);
        using var cs = new CryptoStream(ms, dec, CryptoStreamMode.Read);
        using var sr = new StreamReader(cs);

        return sr.ReadToEnd();
    }

    public string ComputeHash(string plainText)
    {
        if (string.IsNullOrWhiteSpace(plainText))
            return null;

        // The same text and key always give the same 44-character Base64 result, so it can be
        // compared for equality without decrypting.
        using var mac = new HMACSHA256(_macKey);
        var data = Encoding.UTF8.GetBytes(plainText);
        return Convert.ToBase64String(mac.ComputeHash(data));
    }

    /// <summary>
    /// Each label yields its own 32-byte HMAC output, which is used directly as an AES or HMAC key.
    /// </summary>
    private static byte[] DeriveKey(byte[] master, string label)
    {
        // HKDF-lite using HMAC-SHA256 with a domain label
        using var hmac = new HMACSHA256(master);
        return hmac.ComputeHash(Encoding.ASCII.GetBytes(label));
    }
}
