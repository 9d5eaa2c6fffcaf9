/*
 * Disposable handle that exposes a cached value and offers an Acquire method.
 */
namespace EasyStorage.Common.Infrastructure.Cache;

public interface ILease<out T> : ILease, IDisposable
{
    T Value { get; }
    void Acquire();
}

public interface ILease
{
}
