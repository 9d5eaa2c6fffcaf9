/*
 * Builds an IDisposable that runs one action at once on creation and another on each Dispose call,
 * for wrapping a block in using.
 */
namespace EasyStorage.Common.Infrastructure.Disposable;

using System;

public static class Disposable
{
    public static IDisposable Create(Action onBeforeAction, Action onDispose)
        => new InternalDisposable(onBeforeAction, onDispose);

    private class InternalDisposable : IDisposable
    {
        private readonly Action _onDispose;

        /// <summary>
        /// If onBeforeAction throws, no object is returned, so onDispose never runs.
        /// </summary>
        public InternalDisposable(Action onBeforeAction, Action onDispose)
        {
            _onDispose = onDispose;
            onBeforeAction.Invoke();
        }

        /// <summary>
        /// Calling Dispose again runs onDispose again.
        /// </summary>
        public void Dispose()
            => _onDispose.Invoke();
    }
}
