// Stand-in for MvvmCross (not served here): the navigation service interface.
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation;

public interface IMvxNavigationService
{
    /// <summary>
    /// MvvmCross's overloads also take presentation bundles and cancellation tokens.
    /// </summary>
    Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;

    Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;

    Task<bool> Navigate(IMvxViewModel viewModel);

    Task<bool> Navigate<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param);

    Task<bool> Close(IMvxViewModel viewModel);
}
