/*
 * Runs a synchronous action only if the optional predicate allows it, no run of this command is
 * under way, and the minimum interval since the last start has passed; other calls are dropped
 * silently.
 */
using System;

using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Infrastructure.Command
{
    public class NonParallelCommand : MvxCommandBase, IMvxCommand
    {
        private readonly int _invocationMinInterval;
        private readonly object _lock = new object();
        private bool _inProgress;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first call always passes the interval check.
        /// </summary>
        private DateTime _lastInvocationDate;

        private readonly Func<bool> _canExecute;
        private readonly Action _execute;

        public NonParallelCommand(Action execute, int invocationMinInterval = 0)
            : this(execute, null)
        {
            _invocationMinInterval = invocationMinInterval;
        }

        public NonParallelCommand(Action execute, Func<bool> canExecute, int invocationMinInterval = 0)
        {
            _execute = execute;
            _canExecute = canExecute;
            _invocationMinInterval = invocationMinInterval;
        }

        public bool CanExecute(object parameter)
            => _canExecute == null || _canExecute();

        public void Execute()
        {
            Execute(null);
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                ExecuteInternal();
        }

        private void ExecuteInternal()
        {
            // Checking and setting the flag under one lock stops two concurrent calls from both
            // passing; calls made from within the action return here.
            lock (_lock)
            {
                if (_inProgress)
                    return;

                var newInvocationDate = DateTime.Now;

                // With a 500 ms interval, a call 300 ms after the last start is dropped.
                if (_lastInvocationDate.AddMilliseconds(_invocationMinInterval) > newInvocationDate)
                    return;

                _inProgress = true;
                _lastInvocationDate = newInvocationDate;
            }

            // If the action throws, OnEnd is skipped but finally clears the busy flag.
            try
            {
                OnStart?.Invoke(this, null);
                _execute();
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

        public event EventHandler OnStart;
        public event EventHandler OnEnd;
    }
}
