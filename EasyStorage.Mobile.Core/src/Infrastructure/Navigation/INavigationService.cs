/*
 * Declares navigation to view models derived from BaseViewModel, either by type or by instance. A
 * typed parameter can be passed for BaseViewModel<TK>. The service also closes a view model and
 * runs navigations that were queued.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.Navigation;

public interface INavigationService
{
    Task Navigate<T>(T viewModel) where T : BaseViewModel;
    Task Navigate<T>() where T : BaseViewModel;
    Task Navigate<T, TK>(TK param) where T : BaseViewModel<TK>;
    Task Navigate<T, TK>(T viewModel, TK param) where T : BaseViewModel<TK>;
    Task Close(IMvxViewModel viewModel);
    Task ProcessQueuedNavigations();
}
