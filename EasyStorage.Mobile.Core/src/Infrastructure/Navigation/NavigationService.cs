/*
 * Wraps MvvmCross navigation so that, while the fragment state service reports its state as saved,
 * Navigate and Close calls are deferred into a static queue instead of running. Each call records
 * its target in LoggerLastUserActionsService, once as enqueued and again when the navigation
 * actually runs. ProcessQueuedNavigations must be called later to run the deferred actions. Until
 * then, a deferred call's returned Task is already complete even though nothing has navigated.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Views;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.Concurrent;

namespace EasyStorage.Mobile.Core.Infrastructure.Navigation;

public class NavigationService : INavigationService
{
    /// <summary>
    /// Static, so deferred navigations from every instance share one queue and are run by whichever
    /// instance processes it.
    /// </summary>
    private static readonly ConcurrentQueue<Func<Task>> NavigationQueue = new ConcurrentQueue<Func<Task>>();
    private readonly IMvxNavigationService _mvxNavigationService;
    private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
    private readonly IViewService _viewService;
    private readonly IFragmentStateService _fragmentStateService;
    private readonly ILoggerService<NavigationService> _loggerService;

    public NavigationService(IMvxNavigationService mvxNavigationService, LoggerLastUserActionsService loggerLastUserActionsService, IViewService viewService, IFragmentStateService fragmentStateService, ILoggerService<NavigationService> loggerService)
    {
        _mvxNavigationService = mvxNavigationService;
        _loggerLastUserActionsService = loggerLastUserActionsService;
        _viewService = viewService;
        _fragmentStateService = fragmentStateService;
        _loggerService = loggerService;
    }

    public async Task ProcessQueuedNavigations()
    {
        // Loops until the queue is empty, so actions enqueued while earlier ones run are processed
        // in the same pass; actions run one at a time in enqueue order.
        while (!NavigationQueue.IsEmpty)
        {
            // TryDequeue can still fail if another caller drained the queue after the IsEmpty
            // check; the loop then re-checks.
            if (NavigationQueue.TryDequeue(out Func<Task>? nextAction))
            {
                try
                {
                    await nextAction.Invoke();
                }
                catch (Exception ex)
                {
                    // A failing navigation is logged as a warning and the rest of the queue still
                    // runs.
                    _loggerService.CreateEvent($"ProcessQueuedNavigations error.").AddException(ex).LogWarning();
                }
            }
        }
    }

    public Task Navigate<T>(T viewModel) where T : BaseViewModel
    {
        if (_fragmentStateService.IsStateSaved())
        {
            _loggerLastUserActionsService.AddNavigation($"Navigate enqueued {typeof(T).Name}");
            // The view model instance is captured, so the deferred call navigates to that same
            // object.
            NavigationQueue.Enqueue(() =>
            {
                _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
                return _mvxNavigationService.Navigate(viewModel);
            });

            // The caller gets a completed task at once; the real navigation task is awaited later
            // by ProcessQueuedNavigations.
            return Task.CompletedTask;
        }

        _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
        return _mvxNavigationService.Navigate(viewModel);
    }

    public Task Navigate<T>() where T : BaseViewModel
    {
        if (_fragmentStateService.IsStateSaved())
        {
            _loggerLastUserActionsService.AddNavigation($"Navigate enqueued {typeof(T).Name}");
            NavigationQueue.Enqueue(() =>
            {
                _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
                return _mvxNavigationService.Navigate<T>();
            });

            return Task.CompletedTask;
        }

        _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
        return _mvxNavigationService.Navigate<T>();
    }

    public Task Navigate<T, TK>(TK param) where T : BaseViewModel<TK>
    {
        if (_fragmentStateService.IsStateSaved())
        {
            _loggerLastUserActionsService.AddNavigation($"Navigate enqueued {typeof(T).Name}");
            NavigationQueue.Enqueue(() =>
            {
                _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
                return _mvxNavigationService.Navigate<T, TK>(param);
            });

            return Task.CompletedTask;
        }

        _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
        return _mvxNavigationService.Navigate<T, TK>(param);
    }

    public Task Navigate<T, TK>(T viewModel, TK param) where T : BaseViewModel<TK>
    {
        if (_fragmentStateService.IsStateSaved())
        {
            _loggerLastUserActionsService.AddNavigation($"Navigate enqueued {typeof(T).Name}");
            NavigationQueue.Enqueue(() =>
            {
                _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
                return _mvxNavigationService.Navigate(viewModel, param);
            });

            return Task.CompletedTask;
        }

        _loggerLastUserActionsService.AddNavigation($"Navigate {typeof(T).Name}");
        return _mvxNavigationService.Navigate(viewModel, param);
    }

    public Task Close(IMvxViewModel viewModel)
    {
        if (_fragmentStateService.IsStateSaved())
        {
            _loggerLastUserActionsService.AddNavigation($"Close enqueued {viewModel.GetType().Name}");
            NavigationQueue.Enqueue(() =>
            {
                // The visibility check runs when the queued action executes, not when Close was
                // called, so it sees the view state at that later time.
                if (!_viewService.IsLastViewVisible())
                {
                    _loggerLastUserActionsService.AddNavigation($"Close {viewModel.GetType().Name}");
                    return _mvxNavigationService.Close(viewModel);
                }

                return Task.CompletedTask;
            });

            return Task.CompletedTask;
        }

        // When the last view is visible, the call does nothing and logs nothing.
        if (!_viewService.IsLastViewVisible())
        {
            _loggerLastUserActionsService.AddNavigation($"Close {viewModel.GetType().Name}");
            return _mvxNavigationService.Close(viewModel);
        }

        return Task.CompletedTask;
    }
}
