// Stand-in for MvvmCross (not served here): asynchronous commands; without allowConcurrentExecutions a
// second execution is dropped while one runs.
namespace MvvmCross.Commands;

/// <summary>
/// Counts running executions under one lock: ExecuteCoreAsync checks the derived command's own
/// condition, then, unless concurrent runs are allowed, returns at once while a run is counted, and
/// raises CanExecuteChanged when a run starts and again when it ends, even if it fails. Cancel
/// cancels the current token source and puts a fresh one in its place, so only executions already
/// holding the old token see the cancellation.
/// </summary>
public abstract class MvxAsyncCommandBase : MvxCommandBase
{
    private readonly bool _allowConcurrentExecutions;
    private readonly object _gate = new();
    private int _running;
    private CancellationTokenSource _cancellation = new();

    protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
    {
        _allowConcurrentExecutions = allowConcurrentExecutions;
    }

    public bool IsRunning
    {
        get
        {
            lock (_gate)
                return _running > 0;
        }
    }

    /// <summary>The token of the current executions; <see cref="Cancel"/> cancels it and starts a fresh one.</summary>
    protected CancellationToken CancelToken
    {
        get
        {
            lock (_gate)
                return _cancellation.Token;
        }
    }

    public void Cancel()
    {
        CancellationTokenSource cancelled;
        lock (_gate)
        {
            cancelled = _cancellation;
            _cancellation = new CancellationTokenSource();
        }

        cancelled.Cancel();
    }

    public bool CanExecute(object? parameter) => (_allowConcurrentExecutions || !IsRunning) && CanExecuteImpl(parameter);

    /// <summary>Starts the execution without waiting for it; a failure faults the unobserved task.</summary>
    public void Execute(object? parameter) => _ = ExecuteCoreAsync(parameter);

    protected abstract bool CanExecuteImpl(object? parameter);

    protected abstract Task ExecuteAsyncImpl(object parameter);

    protected async Task ExecuteCoreAsync(object? parameter)
    {
        if (!CanExecuteImpl(parameter))
            return;

        lock (_gate)
        {
            if (!_allowConcurrentExecutions && _running > 0)
                return;
            _running++;
        }

        RaiseCanExecuteChanged();
        try
        {
            await ExecuteAsyncImpl(parameter!);
        }
        finally
        {
            lock (_gate)
                _running--;
            RaiseCanExecuteChanged();
        }
    }
}

public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
{
    private readonly Func<CancellationToken, Task> _execute;
    private readonly Func<bool>? _canExecute;

    public MvxAsyncCommand(Func<Task> execute, Func<bool>? canExecute = null, bool allowConcurrentExecutions = false)
        : this(WithoutToken(execute), canExecute, allowConcurrentExecutions)
    {
    }

    public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool>? canExecute = null, bool allowConcurrentExecutions = false)
        : base(allowConcurrentExecutions)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute() => CanExecute(null);

    public void Execute() => Execute(null);

    public Task ExecuteAsync(object? parameter = null) => ExecuteCoreAsync(parameter);

    protected override bool CanExecuteImpl(object? parameter) => _canExecute?.Invoke() ?? true;

    protected override Task ExecuteAsyncImpl(object parameter) => _execute(CancelToken);

    private static Func<CancellationToken, Task> WithoutToken(Func<Task> execute)
    {
        ArgumentNullException.ThrowIfNull(execute);
        return _ => execute();
    }
}

public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>, IMvxAsyncCommand
{
    private readonly Func<T, CancellationToken, Task> _execute;
    private readonly Func<T, bool>? _canExecute;

    public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool>? canExecute = null, bool allowConcurrentExecutions = false)
        : this(WithoutToken(execute), canExecute, allowConcurrentExecutions)
    {
    }

    public MvxAsyncCommand(Func<T, CancellationToken, Task> execute, Func<T, bool>? canExecute = null, bool allowConcurrentExecutions = false)
        : base(allowConcurrentExecutions)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(T parameter) => CanExecute((object?)parameter);

    public void Execute(T parameter) => Execute((object?)parameter);

    public Task ExecuteAsync(T parameter) => ExecuteCoreAsync(parameter);

    bool IMvxCommand.CanExecute() => CanExecute((object?)null);

    void IMvxCommand.Execute() => Execute((object?)null);

    Task IMvxAsyncCommand.ExecuteAsync(object? parameter) => ExecuteCoreAsync(parameter);

    protected override bool CanExecuteImpl(object? parameter) => _canExecute?.Invoke(CastParameter<T>(parameter)) ?? true;

    protected override Task ExecuteAsyncImpl(object parameter) => _execute(CastParameter<T>(parameter), CancelToken);

    private static Func<T, CancellationToken, Task> WithoutToken(Func<T, Task> execute)
    {
        ArgumentNullException.ThrowIfNull(execute);
        return (parameter, _) => execute(parameter);
    }
}
