/*
 * Retry settings: the length of Delays sets the number of attempts, and OperationTimeout, when
 * set, bounds the whole run.
 */
namespace EasyStorage.Common.Infrastructure.Retry;

public class RetryModel
{
    public TimeSpan? OperationTimeout { get; }
    public TimeSpan[] Delays { get; }

    public RetryModel(TimeSpan[] delays, TimeSpan? operationTimeout = null)
    {
        OperationTimeout = operationTimeout;
        Delays = delays;
    }
}
