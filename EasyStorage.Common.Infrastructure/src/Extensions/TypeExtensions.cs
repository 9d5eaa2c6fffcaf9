using System;
using System.Collections.Generic;
using System.Linq;


namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Gets the values of all constant public fields of the class (excluding e.g. readonly values).
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;T&gt;.</returns>
        public static List<T> GetAllPublicConstsValues<T>(this Type type)
        {
            return type
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly)
                .Select(x => (T)x.GetRawConstantValue())
                .ToList();
        }


        /// <summary>
        /// Checks that generic is sub class from toCheck argument
        /// </summary>
        /// <param name="generic">Generic class for example List<T></T></param>
        /// <param name="toCheck">For example List<string></string></param>
        /// <returns></returns>
        public static bool IsSubclassOfGeneric(this Type generic, Type toCheck)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }


        public static bool IsImplementedBy(this Type generic, Type toCheck)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                foreach (Type i in toCheck.GetInterfaces())
                {
                    var cur = i.IsGenericType ? i.GetGenericTypeDefinition() : i;

                    if (generic == cur)
                    {
                        return true;
                    }
                }

                toCheck = toCheck.BaseType;
            }
            return false;
        }

        /// <summary>
        /// Создает дефолтное значение лок типа.
        /// Для value-типов это new [T]()
        /// Для всех остальных и для Nullable<T> - null 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object CreateDefault(this Type type)
        {
            // for all ref types
            if (!type.IsValueType)
            {
                return null;
            }

            return Activator.CreateInstance(type);
        }
    }
}
