/*
 * Wraps two actions in an IDisposable: the first runs at once, the second runs on Dispose, for use
 * with a using block.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Disposable;

public static class Disposable
{
    public static IDisposable Create(Action onBeforeAction, Action onDispose)
    {
        return new InternalDisposable(onBeforeAction, onDispose);
    }

    private class InternalDisposable : IDisposable
    {
        private readonly Action _onDispose;

        public InternalDisposable(Action onBeforeAction, Action onDispose)
        {
            _onDispose = onDispose;
            // Runs after the dispose action is stored, so Create performs the "before" step
            // immediately.
            onBeforeAction.Invoke();
        }

        public void Dispose()
        {
            _onDispose.Invoke();
        }
    }
}
