using System;

namespace EasyStorage.Mobile.Core.Infrastructure.Url;

public static class AndroidEmulatorUrlHelper
{
    private const string Localhost = "localhost";
    private const string LocalhostIp = "127.0.0.1";
    private const string AndroidEmulatorHostIp = "10.0.2.2";

    public static string ReplaceLocalhostWithAndroidHostMachine(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return url;
        }

        string trimmedUrl = url.Trim();
        // Relative or malformed strings have no host to replace, so they are returned trimmed.
        if (!Uri.TryCreate(trimmedUrl, UriKind.Absolute, out Uri parsedUrl))
        {
            return trimmedUrl;
        }

        bool isLocalhost = string.Equals(parsedUrl.Host, Localhost, StringComparison.OrdinalIgnoreCase);
        bool isLocalhostIp = string.Equals(parsedUrl.Host, LocalhostIp, StringComparison.OrdinalIgnoreCase);
        if (!isLocalhost && !isLocalhostIp)
        {
            return trimmedUrl;
        }

        string replacedUrl = new UriBuilder(parsedUrl)
        {
            Host = AndroidEmulatorHostIp
        }.Uri.ToString();

        bool shouldRemoveTrailingSlash = !trimmedUrl.EndsWith('/') &&
                                         replacedUrl.EndsWith('/') &&
                                         string.Equals(parsedUrl.AbsolutePath, "/", StringComparison.Ordinal) &&
                                         string.IsNullOrEmpty(parsedUrl.Query) &&
                                         string.IsNullOrEmpty(parsedUrl.Fragment);

        return shouldRemoveTrailingSlash ? replacedUrl.Substring(0, replacedUrl.Length - 1) : replacedUrl;
    }
}
