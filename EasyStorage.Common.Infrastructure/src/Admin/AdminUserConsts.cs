/*
 * Email domain suffix reserved for admin accounts, checked by AdminSsoLoginRules.
 */
namespace EasyStorage.Common.Infrastructure.Admin;

public class AdminUserConsts
{
    public const string ReservedAdminUsersDomain = "@easystorage.io";
}
