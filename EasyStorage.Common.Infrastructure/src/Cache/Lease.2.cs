/*
 * Reference-counts a shared value, with Acquire incrementing the count and Dispose decrementing
 * it, both atomically through Interlocked.
 */
using System;
using System.Threading;

namespace EasyStorage.Common.Infrastructure.Cache;

public class Lease<T> : ILease<T>
{
    private int _refCount;

    public Lease(T value, int initialRefCount = 0)
    {
        Value = value;
        _refCount = initialRefCount;
    }

    public T Value { get; }

    public void Acquire()
    {
        Interlocked.Increment(ref _refCount);
    }

    public void Dispose()
    {
        // An IDisposable value is disposed only when this decrement reaches exactly zero. Starting
        // at 0, Acquire gives 1 and Dispose then gives 0 and disposes the value. Dispose called
        // from 0 gives -1 and disposes nothing.
        if (Interlocked.Decrement(ref _refCount) == 0)
        {
            if (Value is IDisposable valueDisposable)
                valueDisposable.Dispose();
        }
    }
}
