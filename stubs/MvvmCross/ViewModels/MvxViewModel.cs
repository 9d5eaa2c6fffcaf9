// Stand-in for MvvmCross (not served here): the view model base and its lifecycle.

namespace MvvmCross.ViewModels;

public interface IMvxViewModel : System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>Passes navigation parameters that came as a bundle (e.g. from a view model request) to the view model.</summary>
    void Init(IMvxBundle parameters);

    void Prepare();

    Task Initialize();

    void ViewCreated();

    void ViewAppearing();

    void ViewAppeared();

    void ViewDisappearing();

    void ViewDisappeared();

    void ViewDestroy(bool viewFinishing = true);
}

public interface IMvxViewModel<TParameter> : IMvxViewModel
{
    void Prepare(TParameter parameter);
}

public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
{
    public void Init(IMvxBundle parameters) => InitFromBundle(parameters);

    protected virtual void InitFromBundle(IMvxBundle parameters)
    {
    }

    public virtual void Prepare()
    {
    }

    public virtual Task Initialize() => Task.CompletedTask;

    public virtual void ViewCreated()
    {
    }

    public virtual void ViewAppearing()
    {
    }

    public virtual void ViewAppeared()
    {
    }

    public virtual void ViewDisappearing()
    {
    }

    public virtual void ViewDisappeared()
    {
    }

    public virtual void ViewDestroy(bool viewFinishing = true)
    {
    }
}
