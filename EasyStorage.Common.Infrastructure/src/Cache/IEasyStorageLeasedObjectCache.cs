/*
 * Cache of disposable objects that are handed out through leases instead of directly; Set also
 * returns a lease on the stored object.
 */
namespace EasyStorage.Common.Infrastructure.Cache;

public interface IEasyStorageLeasedObjectCache
{
    ILease<T> TryGetValue<T>(string key) where T : class, IDisposable;

    ILease<T> Set<T>(string key, T obj, TimeSpan maxValue, bool slidingExpiration = false, bool leaseOnlyIfSuccess = false) where T : class, IDisposable;

    void Remove(string key);
}
