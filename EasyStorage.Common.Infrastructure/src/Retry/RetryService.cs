/*
 * Runs an async operation on the thread pool, retries on any exception with per-attempt delays,
 * and can race the whole run against a timeout.
 */
namespace EasyStorage.Common.Infrastructure.Retry;

public static class RetryService
{
    public static async Task<T> Do<T>(Func<Task<T>> func, RetryModel? retryModel, Action<Exception, RetryInfoModel>? onException = null)
    {
        // Delays of [1s, 2s, 5s] give three attempts, with a 1s wait after the first failure and a
        // 2s wait after the second. A missing model or array means a single attempt.
        var numberOfAttempts = retryModel?.Delays?.Length ?? 1;
        var exceptions = new List<Exception>();

        var funcTask = Task.Run(async () =>
        {
            for (var attempt = 1; attempt <= numberOfAttempts; attempt++)
            {
                try
                {
                    return await func.Invoke();
                }
                catch (Exception e)
                {
                    onException?.Invoke(e, new RetryInfoModel(attempt, numberOfAttempts));
                    exceptions.Add(e);
                    
                    if (attempt < numberOfAttempts)
                    {
                        await Task.Delay(retryModel.Delays[attempt - 1]);
                    }
                }
            }

            // Reached only when every attempt has failed. It holds each attempt's exception in
            // order.
            throw new AggregateException(exceptions);
        });


        var operationTimeoutTask = retryModel?.OperationTimeout == null
            ? null
            : Task.Run(async () => { await Task.Delay(retryModel.OperationTimeout.Value); });


        var doneTask = await Task.WhenAny(new List<Task?> { funcTask, operationTimeoutTask }.Where(x=>x is not null)!);

        if (doneTask == operationTimeoutTask)
        {
            throw new TimeoutException("Operation retry timeout.");
        }

        // At this point funcTask has finished. If it faulted, reading Result throws an
        // AggregateException that wraps the one holding all attempt errors.
        return !funcTask.IsCompleted ? throw (funcTask.Exception ?? new Exception("Task failed.")) : await Task.FromResult(funcTask.Result);
    }
}
