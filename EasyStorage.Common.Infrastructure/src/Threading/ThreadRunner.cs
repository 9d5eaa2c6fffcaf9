/*
 * Runs an action on a background thread with a chosen apartment state and waits no longer than the
 * timeout. The worker and the caller race on a shared state with compare-exchange, and whichever
 * leaves Running first decides the outcome. Either the caller rethrows the action's exception, or
 * the caller gets a TimeoutException and the late result goes to the callback.
 */
using System.Runtime.ExceptionServices;

namespace EasyStorage.Common.Infrastructure.Threading;

public static class ThreadRunner
{
    public static void Run(
        Action action,
        ApartmentState apartmentState,
        TimeSpan timeout,
        Action<Exception> onFinishedAfterTimeout
    )
    {
        Exception? threadException = null;

        const int runStateRunning = (int)RunState.Running;
        const int runStateFinished = (int)RunState.Finished;
        const int runStateTimedOut = (int)RunState.TimedOut;

        int state = runStateRunning;

        var thread = new Thread(() =>
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                threadException = ex;
            }

            if (Interlocked.CompareExchange(ref state, runStateFinished, runStateRunning) == runStateTimedOut)
            {
                // Reached only after the caller has already timed out. The argument is null when
                // the action succeeded.
                onFinishedAfterTimeout.Invoke(threadException!);
            }
        })
        {
            IsBackground = true
        };

        if (System.OperatingSystem.IsWindows()) thread.SetApartmentState(apartmentState);
        thread.Start();

        // If the worker sets Finished just after Join gives up, this exchange fails, and the
        // caller joins and rethrows instead of timing out.
        if (!thread.Join(timeout) &&
            Interlocked.CompareExchange(ref state, runStateTimedOut, runStateRunning) == runStateRunning)
        {
		#pragma warning disable CA1860 
            throw new TimeoutException(
                $"{apartmentState} thread action did not finish within {timeout.TotalSeconds} seconds.");
        }

		#pragma warning restore CA1860 
        thread.Join();

        if (threadException is not null)
        {
            ExceptionDispatchInfo.Capture(threadException).Throw();
        }
    }

    private enum RunState
    {
        Running = 0,
        Finished = 1,
        TimedOut = 2
    }
}
