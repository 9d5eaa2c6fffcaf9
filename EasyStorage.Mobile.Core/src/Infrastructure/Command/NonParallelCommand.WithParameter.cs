/*
 * Wraps a synchronous action so it cannot run again while it is still running, and optionally not
 * again within a minimum number of milliseconds after its last start. A shared lock guards the
 * in-progress flag and the last start time, and the action itself runs outside the lock. Calls
 * that come in too early are dropped, not queued, and OnStart and OnEnd surround each accepted
 * run.
 */
using System;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Infrastructure.Command
{
    public class NonParallelCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly int _invocationMinInterval;
        private readonly object _lock = new();
        
        private readonly Func<T, bool> _canExecute;
        private readonly Action<T> _execute;

        private bool _inProgress;
        private DateTime _lastInvocationDate;

        public event EventHandler? OnStart;

        public event EventHandler? OnEnd;

        /// <summary>
        /// Chains to the other constructor with no predicate, so CanExecute is always true. The
        /// interval is assigned here because the chained call passes the default of 0.
        /// </summary>
        public NonParallelCommand(Action<T> execute, int invocationMinInterval = 0) : this(execute, null)
        {
            _invocationMinInterval = invocationMinInterval;
        }

        public NonParallelCommand(Action<T> execute, Func<T, bool> canExecute, int invocationMinInterval = 0)
        {
            _execute = execute;
            _canExecute = canExecute;
            _invocationMinInterval = invocationMinInterval;
        }
        
        /// <summary>
        /// With no predicate the result is true. Otherwise the parameter is cast to T and passed to
        /// the predicate.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute?.Invoke((T)parameter) ?? true;
        }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                ExecuteInternal(parameter);
            }
        }

        public bool CanExecute(T parameter)
        {
            return CanExecute((object)parameter);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                ExecuteInternal(parameter);
            }
        }
        
        private void ExecuteInternal(object parameter)
        {
            lock (_lock)
            {
                // A call that arrives during a run, for example from a second tap, returns at once
                // without running.
                if (_inProgress)
                    return;

                var now = DateTime.Now;
                // The stored time starts at DateTime.MinValue, so the first call always passes.
                // With an interval of 500, a start at t blocks calls until t+500 ms: a call at
                // t+300 returns, and one at t+600 runs.
                if (_lastInvocationDate.AddMilliseconds(_invocationMinInterval) > now)
                    return;

                // The flag and the time are set inside the same lock as the checks, so two threads
                // cannot both pass them.
                _inProgress = true;
                _lastInvocationDate = now;
            }

            try
            {
                OnStart?.Invoke(this, null);
                _execute((T)parameter);
                // OnEnd fires only when the action returns normally. An exception skips it and
                // goes to the caller after the flag is cleared.
                OnEnd?.Invoke(this, null);
            }
            finally
            {
                lock (_lock)
                {
                    _inProgress = false;
                }
            }
        }
    }
}
