/*
 * Encrypts strings with AES-256-CBC and computes keyed HMAC-SHA256 hashes. Both use subkeys
 * derived from one Base64 master key. Each subkey is the HMAC-SHA256 of a fixed label under the
 * master key, so encryption and hashing never share a key. Encrypt puts a random IV in front of
 * the ciphertext and Base64-encodes the result; Decrypt splits it back apart. ComputeHash gives
 * the same output for the same input, unlike Encrypt.
 */
using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EasyStorage.Common.Infrastructure.Encryption;

public class EncryptionService
{
    private readonly byte[] _encKey;
    private readonly byte[] _macKey;

    public EncryptionService(IOptions<EncryptionOptions> encryptionOptionsConfigurationOptions)
    {
        string key = encryptionOptionsConfigurationOptions.Value.Key;

        if(string.IsNullOrEmpty(key))
            throw new ArgumentNullException(nameof(EncryptionOptions.Key));

        // Throws FormatException if the text is not valid Base64.
        byte[] masterKey = Convert.FromBase64String(key);

        if(masterKey.Length != 32)
            throw new ArgumentException($"EncryptionKey must be 32 bytes (256-bit key).");

        // Changing either label changes the derived key, so existing ciphertexts or hashes would
        // no longer decrypt or match.
        _encKey = DeriveKey(masterKey, "EasyStorage:enc:v1");
        _macKey = DeriveKey(masterKey, "EasyStorage:mac:v1");
    }

    public EncryptedString Encrypt(string plainText)
    {
        // Blank input gives null, not a ciphertext.
        if(string.IsNullOrWhiteSpace(plainText))
            return null;

        using Aes aes = Aes.Create();
        aes.Key = _encKey;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        // A new random IV on each call makes equal plaintexts encrypt to different outputs.
        aes.GenerateIV();

        using ICryptoTransform encryptor = aes.CreateEncryptor();
        using MemoryStream ms = new MemoryStream();
        // The 16-byte IV goes first, so Decrypt can read it back. For example, 5 ASCII characters
        // pad to one 16-byte block, giving 32 bytes, or 44 Base64 characters.
        ms.Write(aes.IV, 0, aes.IV.Length);

        // The writer and the crypto stream must be disposed before ms.ToArray, because that
        // flushes the final padded block into ms.
        using(CryptoStream csEncrypt = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
        using(StreamWriter sw = new StreamWriter(csEncrypt))
            sw.Write(plainText);

        return new EncryptedString(Convert.ToBase64String(ms.ToArray()));
    }

    public string Decrypt(EncryptedString cipherText)
    {
        if(string.IsNullOrWhiteSpace(cipherText?.Value))
            return null;

        byte[] fullCipher = Convert.FromBase64String(cipherText.Value);

        using Aes aes = Aes.Create();
        aes.Key = _encKey;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        // A fresh Aes IV is 16 bytes, which matches the prefix that Encrypt writes.
        byte[] iv = new byte[aes.IV.Length];
        Array.Copy(fullCipher, 0, iv, 0, iv.Length);
        aes.IV = iv;

        // The ciphertext is everything after the IV prefix.
        byte[] buffer = new byte[fullCipher.Length - iv.Length];
        Array.Copy(fullCipher, iv.Length, buffer, 0, buffer.Length);

        using ICryptoTransform decryptor = aes.CreateDecryptor();
        using MemoryStream ms = new MemoryStream(buffer);
        using CryptoStream csDecrypt = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
        using StreamReader sr = new StreamReader(csDecrypt);

        return sr.ReadToEnd();
    }

    /// <summary>
    /// Returns the Base64 HMAC-SHA256 of the UTF-8 text under the MAC subkey, giving 32 bytes or 44
    /// characters; blank input gives null.
    /// </summary>
    public string ComputeHash(string plainText)
    {
        if(string.IsNullOrWhiteSpace(plainText))
            return null;

        using HMACSHA256 hmac = new HMACSHA256(_macKey);
        byte[] data = Encoding.UTF8.GetBytes(plainText);
        return Convert.ToBase64String(hmac.ComputeHash(data));
    }

    /// <summary>
    /// The output is 32 bytes, which fits the AES-256 key and the HMAC key.
    /// </summary>
    private static byte[] DeriveKey(byte[] master, string label)
    {
        using HMACSHA256 hmac = new HMACSHA256(master);
        return hmac.ComputeHash(Encoding.ASCII.GetBytes(label));
    }
}
