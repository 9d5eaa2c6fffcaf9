/*
 * Describes a failed attempt to exception callbacks. IsFinalRetry is true when the attempt number
 * equals the maximum, as in attempt 3 of 3.
 */
namespace EasyStorage.Common.Infrastructure.Retry;

public class RetryInfoModel
{
    public int RetryNumber { get; }
    public int RetryMaxCount { get; }
    public bool IsFinalRetry { get; }

    public RetryInfoModel(int retryNumber, int retryMaxCount)
    {
        RetryNumber = retryNumber;
        RetryMaxCount = retryMaxCount;
        IsFinalRetry = retryNumber == retryMaxCount;
    }
}
