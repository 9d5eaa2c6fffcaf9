/*
 * Constants for admin single sign-on: intent host and scheme, a placeholder password and the login
 * paths.
 */
namespace EasyStorage.Common.Infrastructure.AdminSso;

public static class AdminSsoConsts
{
    public const string AdminSsoIntentHost = "easystorage.io";
    public const string AdminSsoIntentScheme = "easystorage";
    public const string AdminSsoPassword = "adminsso";
    public const string AdminSsoLoginPath = "/configuration/tenant/sso-login";
    public const string AdminLoginPath = "#/account/login";
    public const string TenantAdminSsoLoginPath = "/account/adminssologin";

    /// <summary>
    /// Trims and lowercases the environment name, so " Stage " gives "easystorage-stage", while a
    /// null name gives "easystorage-".
    /// </summary>
    public static string GetAdminSsoIntentScheme(string environmentName)
    {
        var normalizedEnv = environmentName?.Trim().ToLower();
        return $"{AdminSsoIntentScheme}-{normalizedEnv}";
    }
}
