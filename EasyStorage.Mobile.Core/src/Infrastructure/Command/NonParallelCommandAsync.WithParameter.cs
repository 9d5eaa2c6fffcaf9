/*
 * Extends the MvvmCross async command so each execution runs on the UI thread. OnStart is raised
 * before the base execution and OnEnd after it, and OnEnd is raised even when the execution
 * throws. The dispatcher is resolved from the IoC container on every execution.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using MvvmCross;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Infrastructure.Command
{
    public class NonParallelCommandAsync<T> : MvxAsyncCommand<T>
    {
        public event EventHandler? OnStart;
        
        public event EventHandler? OnEnd;
        
        public NonParallelCommandAsync(Func<T, Task> execute, Func<T, bool>? canExecute = null) : base(execute, canExecute)
        {
        }

        public NonParallelCommandAsync(Func<T, CancellationToken, Task> execute, Func<T, bool>? canExecute = null) : base(execute, canExecute)
        {
        }

        protected override Task ExecuteAsyncImpl(object parameter)
        {
            var mainThreadDispatcher = Mvx.IoCProvider.Resolve<IMainThreadSafeDispatcher>();

            // ReSharper disable DuplicatedStatements
            Func<Task> notifyOnCommandStart = null;
            Func<Task> notifyOnCommandEnd = null;
            
            // If the resolved dispatcher is the MainThreadSafeDispatcher below, an exception from
            // the execution is logged there and the returned task completes normally.
            return mainThreadDispatcher.RunOnUIThreadAsync(async () =>
            {
                // The local is null on each new execution, so ??= creates the notifier here. The
                // event is raised through a separate UI-thread dispatch before the command body
                // starts.
                await mainThreadDispatcher.RunOnUIThreadAsync(notifyOnCommandStart ??= () =>
                {
                    OnStart?.Invoke(this, null);
                    return Task.CompletedTask;
                });

                try
                {
                    await base.ExecuteAsyncImpl(parameter);
                }
                finally
                {
                    // Placed in finally so that listeners waiting for the end, such as busy
                    // indicators, are told even after a failure.
                    await mainThreadDispatcher.RunOnUIThreadAsync(notifyOnCommandEnd ??=  () =>
                    {
                        // ReSharper disable once MethodSupportsCancellation
                        OnEnd?.Invoke(this, null); 
                        return Task.CompletedTask;
                    });
                }
            });
            // ReSharper restore DuplicatedStatements
        }
    }
}
