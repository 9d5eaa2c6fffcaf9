/*
 * General object helpers: convert an object's properties to a string map, cast to a reference
 * type, and compare two objects while allowing for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// A Dictionary&lt;string, string&gt; is returned as the same instance. Any other object
        /// maps each property chosen by bindingAttr to its ToString value, with null property
        /// values kept as null. A null source gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> AsDictionary(this object source, BindingFlags bindingAttr = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)
        {
            if (source is Dictionary<string, string> dict)
            {
                return dict;
            }

            return source != null
                ? source.GetType().GetProperties(bindingAttr).ToDictionary(propInfo => propInfo.Name, propInfo => propInfo.GetValue(source, null)?.ToString())
                : new Dictionary<string, string>();
        }

        public static T As<T>(this object obj) where T : class
        {
            // This is a direct cast, so a mismatched type throws InvalidCastException and null
            // passes through.
            return (T)obj;
        }

        /// <summary>
        /// Returns true when exactly one side is null, false when both are null, and otherwise the
        /// negation of objA.Equals(objB).
        /// </summary>
        public static bool IsNotEqual(this object objA, object objB)
        {
            if ((objA == null && objB != null) || (objA != null && objB == null))
            {
                return true;
            }
            return objA != null && objB != null && !objA.Equals(objB);
        }
    }
}
