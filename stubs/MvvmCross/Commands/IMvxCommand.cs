// Stand-in for MvvmCross (not served here): the command interfaces.
using System.Windows.Input;

namespace MvvmCross.Commands;

public interface IMvxCommand : ICommand
{
    void Execute();

    bool CanExecute();

    void RaiseCanExecuteChanged();
}

public interface IMvxCommand<T> : ICommand
{
    void Execute(T parameter);

    bool CanExecute(T parameter);

    void RaiseCanExecuteChanged();
}

public interface IMvxAsyncCommand : IMvxCommand
{
    /// <summary>Runs the command and completes when its action has; does nothing when it can't execute.</summary>
    Task ExecuteAsync(object? parameter = null);

    /// <summary>Cancels the token handed to running executions.</summary>
    void Cancel();
}

public interface IMvxAsyncCommand<T> : IMvxCommand<T>
{
    Task ExecuteAsync(T parameter);

    void Cancel();
}
