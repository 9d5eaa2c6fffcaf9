// Stand-in for MvvmCross (not served here): synchronous commands and the shared CanExecuteChanged plumbing.
namespace MvvmCross.Commands;

public abstract class MvxCommandBase
{
    /// <summary>
    /// Handlers are held strongly here, unlike MvvmCross's default command helper, which holds them
    /// through weak references.
    /// </summary>
    public event EventHandler? CanExecuteChanged;

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// This is a plain cast, so a parameter of another type throws, whereas MvvmCross's generic
    /// command first converts the parameter to T.
    /// </summary>
    internal static T CastParameter<T>(object? parameter) => parameter is null ? default! : (T)parameter;
}

public class MvxCommand : MvxCommandBase, IMvxCommand
{
    private readonly Action _execute;
    private readonly Func<bool>? _canExecute;

    public MvxCommand(Action execute, Func<bool>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object? parameter) => _canExecute?.Invoke() ?? true;

    public bool CanExecute() => CanExecute(null);

    public void Execute(object? parameter)
    {
        if (CanExecute(parameter))
            _execute();
    }

    public void Execute() => Execute(null);
}

public class MvxCommand<T> : MvxCommandBase, IMvxCommand, IMvxCommand<T>
{
    private readonly Action<T> _execute;
    private readonly Func<T, bool>? _canExecute;

    public MvxCommand(Action<T> execute, Func<T, bool>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object? parameter) => _canExecute?.Invoke(CastParameter<T>(parameter)) ?? true;

    public bool CanExecute(T parameter) => CanExecute((object?)parameter);

    public bool CanExecute() => CanExecute((object?)null);

    public void Execute(object? parameter)
    {
        if (CanExecute(parameter))
            _execute(CastParameter<T>(parameter));
    }

    public void Execute(T parameter) => Execute((object?)parameter);

    public void Execute() => Execute((object?)null);
}
