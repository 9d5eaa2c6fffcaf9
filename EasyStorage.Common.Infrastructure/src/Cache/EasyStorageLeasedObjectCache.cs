/*
 * Hands out cached disposable objects through leases. The cache holds one lease count on each
 * object and every caller one more, so an object is disposed only when it has left the cache and
 * every caller has disposed its lease.
 */
namespace EasyStorage.Common.Infrastructure.Cache
{
    public class EasyStorageLeasedObjectCache : IEasyStorageLeasedObjectCache
    {
        private readonly IEasyStorageMemoryCache _memoryCache;

        public EasyStorageLeasedObjectCache(IEasyStorageMemoryCache memoryCache)
        {
            _memoryCache = memoryCache;
        }

        /// <summary>
        /// A missing key gives a lease whose Value is null.
        /// </summary>
        public ILease<T> TryGetValue<T>(string key) where T : class, IDisposable
        {
            if (_memoryCache.TryGetValue<Lease<T>>(key, out var lease) && lease != null)
            {
                lease.Acquire();
                return lease;
            }

            return new EmptyLease<T>(null);
        }

        /// <summary>
        /// With leaseOnlyIfSuccess, an object that the cache fails to store is still handed back,
        /// in a lease of the caller's alone, instead of the failure.
        /// </summary>
        public ILease<T> Set<T>(string key, T obj, TimeSpan maxValue, bool slidingExpiration = false, bool leaseOnlyIfSuccess = false)
            where T : class, IDisposable
        {
            var lease = new Lease<T>(obj, 1);

            try
            {
                _memoryCache.Set(key, lease, maxValue, removedLease => removedLease.Dispose(), slidingExpiration);
                lease.Acquire();
            }
            catch (Exception) when (leaseOnlyIfSuccess)
            {
            }

            return lease;
        }

        public void Remove(string key)
        {
            _memoryCache.Remove(key);
        }
    }
}
