/*
 * Defines the reserved System account: its user name, a fixed Id and a name check.
 */
using System;

namespace EasyStorage.Common.Modules.Account.Account;

public static class SystemUser
{
    public const string UserName = "System";

    /// <summary>
    /// Trims and ignores case, so " SYSTEM " is reserved; null gives false.
    /// </summary>
    public static bool IsReservedUserName(string? userName)
    {
        return string.Equals(userName?.Trim(), UserName, StringComparison.OrdinalIgnoreCase);
    }

    public static readonly Guid Id = new("E5000000-0000-0000-0000-000000000001");
}
