/*
 * Declares two ways to run an async delegate on the UI thread: one awaitable and one returning
 * void.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Dispatchers;

using System;
using System.Threading.Tasks;

public interface IMainThreadSafeDispatcher
{
    Task RunOnUIThreadAsync(Func<Task> action);
    void RunOnUIThread(Func<Task> action);
}
