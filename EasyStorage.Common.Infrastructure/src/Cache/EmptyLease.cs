/*
 * Wraps a value without counting holders: Acquire and Dispose do nothing, so the value is never
 * disposed.
 */
namespace EasyStorage.Common.Infrastructure.Cache
{
    public class EmptyLease<T> : ILease<T>
    {
        public EmptyLease(T value)
        {
            Value = value;
        }

        public void Dispose()
        {
        }

        public T Value { get; }

        public void Acquire()
        {
        }
    }
}
