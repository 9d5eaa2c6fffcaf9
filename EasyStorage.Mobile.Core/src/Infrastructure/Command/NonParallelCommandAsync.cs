/*
 * Runs an asynchronous command whose OnStart and OnEnd events are raised through the main-thread
 * dispatcher, around the base command's execution.
 */
using System.Threading;
using System.Threading.Tasks;

using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;

using MvvmCross;
using MvvmCross.Commands;

using System;

namespace EasyStorage.Mobile.Core.Infrastructure.Command
{
public class NonParallelCommandAsync : MvxAsyncCommand
{
/// <summary>
/// Passing false leaves concurrent executions disabled in the base command.
/// </summary>
public NonParallelCommandAsync(Func<Task> execute, Func<bool> canExecute = null)
: base(execute, canExecute, false)
{
}

        public NonParallelCommandAsync(Func<CancellationToken, Task> execute, Func<bool> canExecute = null)
            : base(execute, canExecute, false)
        {
        }

        public event EventHandler OnStart;
        public event EventHandler OnEnd;

        protected override Task ExecuteAsyncImpl(object parameter)
        {
            // The dispatcher is resolved from the IoC container on every execution, so it must be
            // registered before the command first runs.
            var mainThreadDispatcher = Mvx.IoCProvider.Resolve<IMainThreadSafeDispatcher>();

            return mainThreadDispatcher.RunOnUIThreadAsync(async () =>
            {
                await mainThreadDispatcher.RunOnUIThreadAsync(() =>
                {
                    OnStart?.Invoke(this, null);
                    return Task.CompletedTask;
                });

                try
                {
                    // Awaited so OnEnd follows the end of the action; the finally block raises
                    // OnEnd even when the action throws or is cancelled.
                    await base.ExecuteAsyncImpl(parameter);
                }
                finally
                {
                    await mainThreadDispatcher.RunOnUIThreadAsync(() =>
                    {
                        OnEnd?.Invoke(this, null);
                        return Task.CompletedTask;
                    });
                }
            });
        }
}
}
