/*
 * Wraps a two-argument action so that it runs only when forced or once the interval has passed
 * since the last run, timed by a stopwatch that the returned delegate captures.
 */
using System.Diagnostics;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class ActionExtensions
    {
        public static Action<T1, T2, bool> Throttle<T1, T2>(this Action<T1, T2> action, TimeSpan interval)
        {
            var stopwatch = Stopwatch.StartNew();

            return (t1, t2, force) =>
            {
                if (force || stopwatch.Elapsed >= interval)
                {
                    action(t1, t2);
                    // The timer restarts after every run, forced ones included, so a forced call
                    // also pushes back the next unforced run.
                    stopwatch.Restart();
                }
            };

        }
    }
}
