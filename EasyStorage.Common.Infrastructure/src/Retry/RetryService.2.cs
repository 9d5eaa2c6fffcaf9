/*
 * Runs an async operation on the thread pool with repeated attempts, optionally racing the whole
 * run against a single timeout task.
 */
namespace EasyStorage.Common.Infrastructure.Retry;

public static class RetryService
{
    public static async Task<T> Do<T>(Func<Task<T>> func, RetryModel retryModel,
        Action<Exception, RetryInfoModel> onException = null)
    {
        var attemptTask = Task.Run(async () =>
        {
            // A null model or null Delays gives one attempt. An empty Delays array gives zero
            // attempts, which throws an AggregateException with no inner exceptions.
            var numberOfAttempts = retryModel?.Delays?.Length ?? 1;
            var exceptions = new List<Exception>();

            for (var attempt = 1; attempt <= numberOfAttempts; attempt++)
            {
                try
                {
                    return await func();
                }
                catch (Exception ex)
                {
                    // The callback fires for every failure, including the last one, before any
                    // delay.
                    onException?.Invoke(ex, new RetryInfoModel(attempt, numberOfAttempts));
                    exceptions.Add(ex);

                    // The wait after attempt n uses Delays[n-1], and the last entry is never
                    // awaited: three delays give three attempts with waits of Delays[0] and
                    // Delays[1].
                    if (attempt < numberOfAttempts)
                        await Task.Delay(retryModel.Delays[attempt - 1]);
                }
            }
            throw new AggregateException(exceptions);
        });

        var operationTimeoutTask = retryModel?.OperationTimeout is not null
            ? Task.Run(async () =>
            {
                await Task.Delay(retryModel.OperationTimeout.Value);
            })
            : null;

        var allTasks = new List<Task> { attemptTask };
        if (operationTimeoutTask is not null)
            allTasks.Add(operationTimeoutTask);

        // Winning the race does not cancel the attempt task, so after a TimeoutException the
        // attempts continue in the background.
        var completedTask = await Task.WhenAny(allTasks);

        if (completedTask == operationTimeoutTask)
        {
            throw new TimeoutException("Operation retry timeout.");
        }

        if (!attemptTask.IsCompleted)
            throw attemptTask.Exception ?? new Exception("Task failed.");

        // If every attempt failed, reading Result throws an AggregateException that wraps the
        // AggregateException of all collected failures.
        return await Task.FromResult(attemptTask.Result);
    }
}
