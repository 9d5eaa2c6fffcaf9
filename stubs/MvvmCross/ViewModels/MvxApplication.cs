// Stand-in for MvvmCross (not served here): the application object and the app start it registers.
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels;

public interface IMvxApplication
{
    void Initialize();
}

public class MvxApplication : IMvxApplication
{
    public virtual void Initialize()
    {
    }

    /// <summary>Registers <typeparamref name="TMvxAppStart"/> as the IMvxAppStart singleton, built with constructor injection at the first resolve.</summary>
    protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
    {
        var provider = Mvx.IoCProvider ?? throw new InvalidOperationException("IoC: call MvxIoCProvider.Initialize() first.");
        provider.RegisterSingleton<IMvxAppStart>(() => (IMvxAppStart)provider.IoCConstruct(typeof(TMvxAppStart)));
    }
}

public interface IMvxAppStart
{
    bool IsStarted { get; }

    /// <summary>Starts without waiting; see <see cref="StartAsync"/>.</summary>
    void Start(object? hint = null);

    /// <summary>Navigates to the first view model, once; later calls do nothing.</summary>
    Task StartAsync(object? hint = null);
}

public abstract class MvxAppStart : IMvxAppStart
{
    private int _started;

    protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
    {
        Application = application;
        NavigationService = navigationService;
    }

    protected IMvxApplication Application { get; }

    protected IMvxNavigationService NavigationService { get; }

    public bool IsStarted => Volatile.Read(ref _started) == 1;

    public void Start(object? hint = null) => _ = StartAsync(hint);

    public async Task StartAsync(object? hint = null)
    {
        if (Interlocked.Exchange(ref _started, 1) == 1)
            return;

        await NavigateToFirstViewModel(hint);
    }

    protected abstract Task NavigateToFirstViewModel(object? hint = null);
}
