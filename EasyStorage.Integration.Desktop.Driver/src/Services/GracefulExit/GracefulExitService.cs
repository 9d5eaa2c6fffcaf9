/*
 * Shares one process-wide cancellation source through static fields, so every instance hands out
 * the same token and StopBackgroundTasks cancels it once; later calls do nothing.
 */
using System.Threading;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Driver.Services.GracefulExit;

public class GracefulExitService
{
    //Should be singleton
    private static readonly CancellationTokenSource CancellationTokenSource = new();
    private static readonly TaskCompletionSource TaskCompletionSource = new();

    public CancellationToken GetCancellationToken()
    {
        return CancellationTokenSource.Token;
    }

    public void StopBackgroundTasks()
    {
        // The guard keeps a second call from throwing in SetCanceled.
        if (!CancellationTokenSource.IsCancellationRequested)
        {
            CancellationTokenSource.Cancel();
            TaskCompletionSource.SetCanceled();
        }
    }
}
