/*
 * Runs an action synchronously on a new dedicated thread, set to single-threaded apartment on
 * Windows, and rethrows any exception from it on the calling thread.
 */
using System.Runtime.ExceptionServices;

namespace EasyStorage.Common.Infrastructure.Threading;

public class StaThreadRunner
{
    private readonly Action _action;

    public StaThreadRunner(Action action)
    {
        _action = action;
    }

    public void Run()
    {
        Exception staThreadException = null;

        var thread = new Thread(
            () =>
            {
                try
                {
                    _action();
                }
                catch (Exception ex)
                {
                    staThreadException = ex;
                }
            });

        // The apartment state must be set before Start. On other platforms this step is skipped
        // and the action runs on an ordinary thread.
        if (System.OperatingSystem.IsWindows()) thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // Join blocks until the action ends, so staThreadException is read only after the worker
        // has finished writing it.
        thread.Join();

        if (staThreadException != null)
        {
            // Rethrows the original exception with its original stack trace instead of wrapping
            // it.
            ExceptionDispatchInfo.Capture(staThreadException).Throw();
        }
    }
}
