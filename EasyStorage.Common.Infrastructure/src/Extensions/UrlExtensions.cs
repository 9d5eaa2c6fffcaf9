/*
 * Swaps between http/https and ws/wss URL schemes, and reads the authority and path from a Uri.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class UrlExtensions
    {
        public static string GetWebSocketUrl(this string url)
        {
            return url.StartsWith("https", StringComparison.Ordinal) ? "wss" + url.Substring(5)
                : url.StartsWith("http", StringComparison.Ordinal) ? "ws" + url.Substring(4) : url;
        }

        public static string GetWebUrl(this string url)
        {
            return url.StartsWith("wss", StringComparison.Ordinal) ? "https" + url.Substring(3)
                : url.StartsWith("ws", StringComparison.Ordinal) ? "http" + url.Substring(2) : url;
        }

        public static string GetHostWithSchemaAndPort(this Uri uri)
        {
            return uri.GetLeftPart(UriPartial.Authority);
        }

        public static string GetPath(this Uri uri)
        {
            return uri.AbsolutePath;
        }
    }
}
