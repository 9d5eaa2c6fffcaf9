/*
 * Decides whether a login attempt goes to admin SSO. The password must match the placeholder
 * exactly, including case, and the trimmed user name must end with the reserved domain, ignoring
 * case. Null or blank input fails the check instead of throwing.
 */
namespace EasyStorage.Common.Infrastructure.AdminSso;

public static class AdminSsoLoginRules
{
    public static bool ShouldRedirectToAdminSso(string userName, string password)
    {
        return IsAdminSsoPasswordPlaceholder(password) && IsReservedAdminDomainUser(userName);
    }

    public static bool IsAdminSsoPasswordPlaceholder(string password)
    {
        if (string.IsNullOrEmpty(password))
        {
            return false;
        }

        return string.Equals(password, AdminSsoConsts.AdminSsoPassword, StringComparison.Ordinal);
    }

    public static bool IsReservedAdminDomainUser(string userName)
    {
        if (string.IsNullOrWhiteSpace(userName))
        {
            return false;
        }

        return userName.Trim().EndsWith(Admin.AdminUserConsts.ReservedAdminUsersDomain, StringComparison.OrdinalIgnoreCase);
    }
}
