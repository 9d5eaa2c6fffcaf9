/*
 * Signs SSO payloads with HMAC-SHA256 keyed by the UTF-8 bytes of the key, and converts bytes to
 * and from URL-safe Base64 without padding.
 */
using System.Security.Cryptography;
using System.Text;

namespace EasyStorage.Common.Infrastructure.AdminSso;

public static class SsoLoginCryptoService
{
    public static byte[] ComputeSignature(string key, byte[] payloadBytes)
    {
        // A blank key throws rather than producing a signature.
        if (string.IsNullOrWhiteSpace(key))
        {
            throw new InvalidOperationException("Encryption key is not configured.");
        }

        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
        return hmac.ComputeHash(payloadBytes);
    }

    public static string Base64UrlEncode(byte[] bytes)
    {
        return Convert.ToBase64String(bytes)
            .Replace("+", "-")
            .Replace("/", "_")
            .TrimEnd('=');
    }

    public static byte[] Base64UrlDecode(string value)
    {
        var normalized = value
            .Replace("-", "+")
            .Replace("_", "/");

        // Restores the trimmed padding, so 6 characters get "==" and 7 get "=". A length with
        // remainder 1 is not valid Base64, and FromBase64String throws on it.
        switch (normalized.Length % 4)
        {
            case 2:
                normalized += "==";
                break;
            case 3:
                normalized += "=";
                break;
        }

        return Convert.FromBase64String(normalized);
    }
}
