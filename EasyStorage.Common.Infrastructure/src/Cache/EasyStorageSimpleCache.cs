/*
 * Keeps objects in a plain string-keyed dictionary. Set adds or overwrites the entry, and the
 * expiry, removal-callback and sliding arguments are not used, so entries stay until Remove or
 * ClearCache.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Infrastructure.Cache
{
    public class EasyStorageSimpleCache : IEasyStorageMemoryCache
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public bool TryGetValue<T>(string key, out T obj) where T : class
        {
            var result = _objects.TryGetValue(key, out var o);
            // If the key exists but holds another type, obj becomes null while the method still
            // returns true.
            obj = o as T;
            return result;
        }

        public void Set<T>(string key, T obj, TimeSpan maxValue, Action<T> onRemoveFromCache = null, bool slidingExpiration = false)
        {
            if (_objects.ContainsKey(key))
            {
                _objects[key] = obj;
            }
            else
            {
                _objects.Add(key, obj);
            }
        }

        public void Remove(string key)
        {
            _objects.Remove(key);
        }

        public void ClearCache()
        {
            _objects.Clear();
        }
    }
}
