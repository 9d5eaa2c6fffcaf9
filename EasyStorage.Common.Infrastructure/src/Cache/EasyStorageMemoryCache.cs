/*
 * Keeps objects in a MemoryCache: each entry expires after its time, counted from when it was set
 * or, with sliding expiration, from its last read, and the removal callback gets the object when
 * the entry leaves the cache.
 */
using Microsoft.Extensions.Caching.Memory;

namespace EasyStorage.Common.Infrastructure.Cache
{
    public class EasyStorageMemoryCache : IEasyStorageMemoryCache
    {
        private readonly MemoryCache _memoryCache;

        public EasyStorageMemoryCache(MemoryCache memoryCache)
        {
            _memoryCache = memoryCache;
        }

        public bool TryGetValue<T>(string key, out T obj) where T : class
        {
            var result = _memoryCache.TryGetValue(key, out var o);
            obj = o as T;
            return result;
        }

        public void Set<T>(string key, T obj, TimeSpan maxValue, Action<T> onRemoveFromCache = null, bool slidingExpiration = false)
        {
            var options = slidingExpiration
                ? new MemoryCacheEntryOptions { SlidingExpiration = maxValue }
                : new MemoryCacheEntryOptions { AbsoluteExpirationRelativeToNow = maxValue };

            if (onRemoveFromCache != null)
            {
                options.RegisterPostEvictionCallback((_, value, _, _) => onRemoveFromCache((T)value));
            }

            _memoryCache.Set(key, obj, options);
        }

        public void Remove(string key)
        {
            _memoryCache.Remove(key);
        }

        public void ClearCache()
        {
            _memoryCache.Clear();
        }
    }
}
