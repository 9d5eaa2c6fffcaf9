/*
 * Runs a fixed list of asynchronous steps one after another, and can be made to start only after
 * another executor has finished its own run. Completion is signalled through a task-completion
 * source that a dependent executor awaits, so executors can be chained into an ordered sequence.
 */
using EasyStorage.Common.Infrastructure.Logger;

namespace EasyStorage.Mobile.Core.Infrastructure.Async;

public class AsyncDependentExecutor
{
    private readonly ILoggerServiceBase _loggerService;
    private readonly AsyncDependentExecutor? _asyncDependentExecutor;
    private readonly Func<Task>[] _steps;
    private readonly SemaphoreSlim _lock;
    private readonly TaskCompletionSource _completionSource;

    public AsyncDependentExecutor(
        ILoggerServiceBase loggerService,
        AsyncDependentExecutor? asyncDependentExecutor,
        params Func<Task>[] steps)
    {
        _loggerService = loggerService;
        _asyncDependentExecutor = asyncDependentExecutor;
        _steps = steps;
        _lock = new SemaphoreSlim(1, 1);
        _completionSource = new TaskCompletionSource();
    }

    public AsyncDependentExecutor(ILoggerServiceBase loggerService, params Func<Task>[] steps) : this(loggerService, null, steps)
    {
    }

    public void RunSequentially()
    {
        // Not awaited, so the caller continues at once; step failures are logged inside rather
        // than thrown here.
        RunSequentiallyInternal();
    }

    private async Task RunSequentiallyInternal()
    {
        if (_asyncDependentExecutor != null)
        {
            // The predecessor's completion is set in its finally block, so this waits for its run
            // to end even when one of its steps threw.
            Task task = _asyncDependentExecutor._completionSource.Task;
            
            await task;
        }
        
        // Holds the lock while the steps run, so two runs of this executor never interleave their
        // steps.
        await _lock.WaitAsync();
        try
        {
            foreach (var step in _steps)
            {
                await step();
            }
        }
        catch(Exception e)
        {
           // The first failing step stops the loop, and the remaining steps are skipped.
           _loggerService.CreateEvent($"DependentExecutor")
               .AddException(e)
               .LogError();
        }
        finally
        {
            _lock.Release();
            // Signals dependents after every run, whether the steps succeeded or threw.
            _completionSource.SetResult();
        }
    }
}
