/*
 * Reconnect policy that waits ten seconds before every retry and never stops, since it never
 * returns null.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace EasyStorage.Mobile.Core.Infrastructure.SignalR;

public class SignalRRetryPolicy : IRetryPolicy
{
    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        return TimeSpan.FromSeconds(10);
    }
}
