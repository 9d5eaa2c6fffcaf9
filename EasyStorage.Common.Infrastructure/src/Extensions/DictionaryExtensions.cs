/*
 * Looks up a key and returns the type's default value when the key is missing, instead of
 * throwing.
 */
namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class DictionaryExtensions
    {
        public static T GetValue<T, TK>(this Dictionary<TK, T> dictionary, TK key)
        {
            return dictionary.ContainsKey(key) ? dictionary[key] : default;
        }
    }
}
