// Stand-in for MvvmCross (not served here): running work on the UI thread, and a dispatcher for hosts
// without one that runs it on the calling thread.
using System.Diagnostics;

namespace MvvmCross.Base;

public interface IMvxMainThreadAsyncDispatcher
{
    /// <param name="maskExceptions">When true, an exception from the action is traced and not rethrown.</param>
    Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);

    /// <param name="maskExceptions">When true, an exception from the action is traced and not rethrown.</param>
    Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true);
}

/// <summary>For hosts without a UI thread: runs the action on the calling thread.</summary>
public class MvxInlineMainThreadAsyncDispatcher : IMvxMainThreadAsyncDispatcher
{
    public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
    {
        ArgumentNullException.ThrowIfNull(action);
        return ExecuteOnMainThreadAsync(() =>
        {
            action();
            return Task.CompletedTask;
        }, maskExceptions);
    }

    public async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
    {
        ArgumentNullException.ThrowIfNull(action);
        try
        {
            await action();
        }
        catch (Exception exception) when (maskExceptions)
        {
            Trace.TraceError($"Main thread action failed: {exception}");
        }
    }
}
