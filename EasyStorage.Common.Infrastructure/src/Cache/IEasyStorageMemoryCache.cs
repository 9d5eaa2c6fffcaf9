/*
 * Keyed in-memory cache contract with expiry, optional sliding expiration and a callback when an
 * entry is removed.
 */
namespace EasyStorage.Common.Infrastructure.Cache;

public interface IEasyStorageMemoryCache
{
    bool TryGetValue<T>(string key, out T obj) where T : class;

    void Set<T>(string key, T obj, TimeSpan maxValue, Action<T> onRemoveFromCache = null, bool slidingExpiration = false);
    void Remove(string key);
    
    void ClearCache();
}
