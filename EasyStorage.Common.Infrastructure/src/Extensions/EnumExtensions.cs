/*
 * Turns an enum Type into a dictionary from each member name to its value.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// T must be the enum type itself, because each boxed value is unboxed with a cast to T;
        /// names that are null or whitespace are left out.
        /// </summary>
        public static Dictionary<string, T> AsDictionaryOfEnums<T>(this Type e)
        {
            var res = new Dictionary<string, T>();
            foreach (var item in Enum.GetValues(e))
            {
                var name = Enum.GetName(e, item);
                if (!string.IsNullOrWhiteSpace(name))
                {
                    res.Add(name, (T)item);
                }
            }
            return res;
        }
    }
}
