/*
 * Runs delegates on the main thread through the MvvmCross main-thread dispatcher and logs
 * exceptions instead of rethrowing them. The awaitable form lets callers wait for completion, and
 * the fire-and-forget form discards the task.
 */
using System;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross;
using MvvmCross.Base;

namespace EasyStorage.Mobile.Core.Infrastructure.Dispatchers
{
    public class MainThreadSafeDispatcher : IMainThreadSafeDispatcher
    {
        private readonly ILoggerService<MainThreadSafeDispatcher> _loggerService;

        public MainThreadSafeDispatcher(ILoggerService<MainThreadSafeDispatcher> loggerService)
        {
            _loggerService = loggerService;
        }
        
        public async Task RunOnUIThreadAsync(Func<Task> action)
        {
            await RunOnUIInternal(action);
        }

        public void RunOnUIThread(Func<Task> action)
        {
            // The task is not awaited. LogExceptionIfAny with the service locator's logger factory
            // handles any fault that escapes.
            _ = RunOnUIInternal(action).LogExceptionIfAny(ServiceLocator.ServiceLocator.LoggerServiceFactory);
        }

        /// <summary>
        /// Two catch blocks handle two kinds of failure. The inner one catches exceptions thrown by
        /// the action on the main thread, and the outer one catches failures to resolve the
        /// dispatcher or to dispatch. Neither rethrows, so the returned task always completes
        /// successfully.
        /// </summary>
        private async Task RunOnUIInternal(Func<Task> action)
        {
            try
            {
                await Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(async () =>
                {
                    try
                    {
                        await action.Invoke();
                    }
                    catch (Exception ex)
                    {
                        _loggerService.CreateEvent($"{ex.Message}").AddException(ex).LogError();
                    }
                });
            }
            catch (Exception ex)
            {
                _loggerService.CreateEvent($"{ex.Message}")
                    .AddException(ex)
                    .LogError();
            }
        }
    }
}
