// Part of the example that plays Android's part for the mobile app: the app's main thread, as Android's
// main looper. One thread runs in turn what is posted to it, so the app's awaits come back to it and what
// the app runs on its UI thread runs there; the app's view models are not made for more than one thread.
using System.Collections.Concurrent;
using MvvmCross.Base;

namespace EasyStorage.Examples.MobileHost;

public sealed class MainThread : SynchronizationContext, IMvxMainThreadAsyncDispatcher
{
    private readonly BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();
    private readonly Thread _thread;

    private MainThread()
    {
        _thread = new Thread(() =>
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception exception)
                {
                    OnError(exception);
                }
            }
        }) { IsBackground = true, Name = "main" };
        _thread.Start();
    }

    /// <summary>The one main thread of the process.</summary>
    public static MainThread Instance { get; } = new();

    /// <summary>Shows what the app let escape on its main thread, where Android would end the app.</summary>
    public Action<Exception> OnError { get; set; } = _ => { };

    /// <summary>Runs the work on the main thread and completes when it has.</summary>
    public Task Run(Func<Task> work)
    {
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(async _ =>
        {
            try
            {
                await work();
                done.SetResult();
            }
            catch (Exception exception)
            {
                done.SetException(exception);
            }
        }, null);
        return done.Task;
    }

    public override void Post(SendOrPostCallback d, object? state) => _queue.Add((d, state));

    public override SynchronizationContext CreateCopy() => this;

    public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true) => ExecuteOnMainThreadAsync(() =>
    {
        action();
        return Task.CompletedTask;
    }, maskExceptions);

    public async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
    {
        try
        {
            await (Thread.CurrentThread == _thread ? action() : Run(action));
        }
        catch (Exception exception) when (maskExceptions)
        {
            OnError(exception);
        }
    }
}
