/*
 * Resource lookups that fall back to the key itself when no text is found.
 */
using System;
using System.Resources;
using System.Text;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class ResourceExtensions
    {
        public static string GetLocalizedString(this ResourceManager r, string key)
        {
            // Returns the key when the manager is null or has no entry for it, so a missing
            // translation shows the raw key.
            return r?.GetString(key) ?? key;
        }

        public static string GetLocalizedString<TEnum>(this ResourceManager r, TEnum key) where TEnum : struct, Enum
        {
            // Looks up the enum member's name, so MyEnum.Foo looks up "Foo".
            return r.GetLocalizedString(key.ToString());
        }
    }
}
