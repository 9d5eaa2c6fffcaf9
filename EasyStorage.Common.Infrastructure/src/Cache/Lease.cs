/*
 * Shares a value among holders with a thread-safe count: each holder calls Acquire and later
 * Dispose, and the value is disposed when the count reaches zero.
 */
using System;
using System.Threading;

namespace EasyStorage.Common.Infrastructure.Cache
{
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
            // With initialRefCount 1, one Dispose takes the count to 0 and disposes the value;
            // another would give -1 and do nothing.
            if (Interlocked.Decrement(ref _refCount) == 0)
            {
                if (Value is IDisposable d)
                {
                    d.Dispose();
                }
            }
        }
    }
}
