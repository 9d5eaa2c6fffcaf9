using System;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class UrlExtensions
    {
        public static string GetWebSocketUrl(this string url)
        {
            return url.Replace("https", "wss").Replace("http", "ws");
        }

        public static string GetWebUrl(this string url)
        {
            return url.Replace("wss", "https").Replace("ws", "http");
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
