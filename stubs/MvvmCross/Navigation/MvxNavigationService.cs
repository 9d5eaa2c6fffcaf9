// Stand-in for MvvmCross (not served here): navigation without views. It builds view models through the
// IoC container, runs Prepare/Prepare(parameter)/Initialize, and keeps the shown ones in order.
// The view lifecycle (ViewAppeared etc.) belongs to views and is not called here.
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation;

public class MvxNavigationService : IMvxNavigationService
{
    private readonly IMvxIoCProvider _iocProvider;
    private readonly List<IMvxViewModel> _shown = new();

    public MvxNavigationService(IMvxIoCProvider iocProvider)
    {
        _iocProvider = iocProvider;
    }

    /// <summary>The view models navigated to and not closed, oldest first.</summary>
    public IReadOnlyList<IMvxViewModel> ShownViewModels
    {
        get
        {
            lock (_shown)
                return _shown.ToArray();
        }
    }

    public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel
        => Show(Create<TViewModel>(), null);

    public Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
    {
        var viewModel = Create<TViewModel>();
        return Show(viewModel, () => viewModel.Prepare(param));
    }

    public Task<bool> Navigate(IMvxViewModel viewModel)
        => Show(viewModel ?? throw new ArgumentNullException(nameof(viewModel)), null);

    public Task<bool> Navigate<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param)
    {
        ArgumentNullException.ThrowIfNull(viewModel);
        return Show(viewModel, () => viewModel.Prepare(param));
    }

    /// <summary>Removes the view model from the shown ones; false when it was not shown.</summary>
    public Task<bool> Close(IMvxViewModel viewModel)
    {
        lock (_shown)
            return Task.FromResult(_shown.Remove(viewModel));
    }

    private TViewModel Create<TViewModel>() => (TViewModel)_iocProvider.IoCConstruct(typeof(TViewModel));

    private async Task<bool> Show(IMvxViewModel viewModel, Action? prepareWithParameter)
    {
        viewModel.Prepare();
        prepareWithParameter?.Invoke();

        lock (_shown)
        {
            _shown.Remove(viewModel);
            _shown.Add(viewModel);
        }

        await viewModel.Initialize();
        return true;
    }
}
