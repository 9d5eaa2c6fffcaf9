/*
 * Retry plan where the length of Delays sets the attempt count and an optional timeout caps the
 * whole run.
 */
namespace EasyStorage.Common.Infrastructure.Retry;

public class RetryModel
{
    public TimeSpan? OperationTimeout { get; }
    public TimeSpan[]? Delays { get; }

    public RetryModel(TimeSpan[]? delays, TimeSpan? operationTimeout = null)
    {
        OperationTimeout = operationTimeout;
        Delays = delays;
    }
}
