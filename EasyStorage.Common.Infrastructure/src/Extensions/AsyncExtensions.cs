/*
 * Helpers for tasks: attach error logging to a task without awaiting it, run an async callback
 * over each item in turn, and block until a task or value task finishes.
 */
using EasyStorage.Common.Infrastructure.Logger;
using System.Collections;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class AsyncExtensions
    {
        public static Task LogExceptionIfAny(this Task task, Func<ILoggerServiceBase?> loggerServiceFactory)
        {
            // The continuation runs only when the task faults, and the logger factory is called
            // only at that point. Any exception thrown while logging is swallowed so that it
            // cannot escape the continuation.
            task.ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    try
                    {
                        loggerServiceFactory()?.CreateEvent($"Task aggregate exception")
                            .AddException(t.Exception.GetBaseException())
                            .LogError();
                    }
                    catch
                    {
                    }
                }
            }, TaskContinuationOptions.OnlyOnFaulted);
            // The original task is returned, not the continuation, so the caller still sees the
            // task's own fault.
            return task;
        }

        public static async Task<IEnumerable<T>> ForEachAsync<T>(this IEnumerable<T> enumerable, Func<T, Task> func)
        {
            // A null sequence counts as empty. The list is built once, so the same items that were
            // processed are returned without enumerating the source again.
            var enumerableList = enumerable?.ToList() ?? new List<T>();
            foreach (var item in enumerableList)
            {
                // Each item is awaited before the next one starts, so the callbacks run one after
                // another, not in parallel.
                await func(item);
            }

            return enumerableList;
        }
        
        public static void Run(this Task task, bool configureAwait = false)
        {
            // This is the only overload that ignores a null task; the other overloads would throw
            // on one.
            if (task != null)
            {
                // This blocks the calling thread. GetResult rethrows the task's own exception
                // rather than wrapping it in an AggregateException.
                task.ConfigureAwait(configureAwait).GetAwaiter().GetResult();
            }
        }

        public static T Run<T>(this Task<T> task, bool configureAwait = false)
        {
            return task.ConfigureAwait(configureAwait).GetAwaiter().GetResult();
        }

        public static void Run(this ValueTask task, bool configureAwait = false)
        {
            task.ConfigureAwait(configureAwait).GetAwaiter().GetResult();
        }

        public static T Run<T>(this ValueTask<T> task, bool configureAwait = false)
        {
            return task.ConfigureAwait(configureAwait).GetAwaiter().GetResult();
        }
    }
}
