/*
 * Clears the fragment back stack of the current MvvmCross activity, and defers the work when the
 * fragment state is already saved. Deferred actions wait in a static queue shared by all
 * instances. They run only when a caller invokes ProcessQueuedActions, in the order they were
 * queued.
 */
using Android.Views;
using AndroidX.AppCompat.View.Menu;
using AndroidX.Fragment.App;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using MvvmCross;
using System.Runtime.CompilerServices;

namespace EasyStorage.Mobile.Android.Infrastructure.History;

public class ViewHistoryService : IViewHistoryService
{
    /// <summary>
    /// Static, so actions queued through one instance are run by whichever instance processes the
    /// queue.
    /// </summary>
    private static readonly Queue<Func<Task>> ActionQueue = new();
    
    private readonly ILoggerService<ViewHistoryService> _loggerService;
    private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;
    private readonly IFragmentStateService _fragmentStateService;
    
    public ViewHistoryService(ILoggerService<ViewHistoryService> loggerService, IMainThreadSafeDispatcher mainThreadSafeDispatcher, IFragmentStateService fragmentStateService)
    {
        _loggerService = loggerService;
        _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
        _fragmentStateService = fragmentStateService;
    }
    
    public async Task ProcessQueuedActions()
    {
        while (ActionQueue.Count > 0)
        {
            try
            {
                // The dequeue sits inside the try, and a failing action is logged as a warning, so
                // one failure does not stop the remaining actions.
                var action = ActionQueue.Dequeue();
                await action();
            }
            catch (Exception ex)
            {
                _loggerService.CreateEvent($"{nameof(ProcessQueuedActions)} error.")
                    .AddException(ex)
                    .LogWarning();
            }
        }
    }
    
    public async Task ClearHistory()
    {
        // Fragment transactions made after the state is saved make Android throw
        // IllegalStateException, so the clear is queued instead.
        if (_fragmentStateService.IsStateSaved())
        {
            ActionQueue.Enqueue(ClearHistoryInternal);
            return;
        }

        await ClearHistoryInternal();
    }

    private async Task ClearHistoryInternal()
    {
        var currentActivity = Mvx.IoCProvider?.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>()?.Activity;
        if (currentActivity is not MvvmCross.Platforms.Android.Views.MvxActivity compatContext) return;
        
        try
        {
            await _mainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
            {
                compatContext.SupportFragmentManager.ExecutePendingTransactions();
                // Pending transactions run first so that they are on the stack; a null name with
                // the inclusive flag then pops every entry.
                compatContext.SupportFragmentManager.PopBackStackImmediate(null, FragmentManager.PopBackStackInclusive);
                return Task.CompletedTask;
            });
        }
        catch (Exception ex)
        {
            _loggerService.CreateEvent($"Clear History error")
                .AddException(ex)
                .LogError();
        }
    }
}
