/*
 * Retries an operation while it throws an EasyStorageBaseException marked retryable, up to a set
 * number of attempts with a fixed pause between them, and logs each failed attempt. Any other
 * exception ends the loop at once. The void and async variants wrap the operation so it returns
 * true, letting one loop serve each style.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;

namespace EasyStorage.Common.Infrastructure.Retry;

public static class RetryableOperation
{
    public static void Execute(Action operation, RetryableOperationSettings settings, ILoggerServiceBase loggerService)
    {
        Execute(() =>
        {
            operation.Invoke();
            return true;
        }, settings, loggerService);
    }

    public static T Execute<T>(Func<T> operation, RetryableOperationSettings settings, ILoggerServiceBase loggerService)
    {
        int currentAttemptNumber = 1;

        while (true)
        {
            try
            {
                return operation.Invoke();
            }
            catch (EasyStorageBaseException ex) when (ex.IsRetryable)
            {
                // With Attempts set to 3, failures on attempts 1 and 2 are logged and followed by
                // a pause, and the third failure is rethrown. With Attempts of 1 or less, the
                // first failure is rethrown.
                if (currentAttemptNumber >= settings.Attempts)
                {
                    // Clearing the flag stops an enclosing retry loop, whose filter checks it,
                    // from retrying the same exhausted failure.
                    ex.IsRetryable = false;
                    throw;
                }

                LogRetryAttempt(ex, currentAttemptNumber, settings, loggerService);


                // Blocks the calling thread for the whole pause.
                Thread.Sleep(settings.DelayBetweenAttempts);
            }

            currentAttemptNumber++;
        }
    }

    public static async Task Execute(Func<Task> operation, RetryableOperationSettings settings, ILoggerServiceBase loggerService, CancellationToken cancellationToken)
    {
        await Execute(async () =>
        {
            await operation.Invoke();
            return true;
        }, settings, loggerService, cancellationToken);
    }

    public static async Task<T> Execute<T>(Func<Task<T>> operation, RetryableOperationSettings settings, ILoggerServiceBase loggerService, CancellationToken cancellationToken)
    {
        int attempt = 1;

        while (true)
        {
            try
            {
                return await operation.Invoke();
            }
            catch (EasyStorageBaseException ex) when (ex.IsRetryable)
            {
                if (attempt >= settings.Attempts)
                {
                    ex.IsRetryable = false;
                    throw;
                }

                LogRetryAttempt(ex, attempt, settings, loggerService);

                // Cancellation interrupts only the pause, which then throws TaskCanceledException.
                // An attempt already running is not interrupted here.
                await Task.Delay(settings.DelayBetweenAttempts, cancellationToken);
            }

            attempt++;
        }
    }

    private static void LogRetryAttempt(EasyStorageBaseException exception, int attempt, RetryableOperationSettings settings, ILoggerServiceBase loggerService)
    {
        ExceptionHandlingHelper.LogExceptionWithLogLevelBasedOnExceptionType(
            loggerService, 
            exception, 
            $"Retryable operation failed, attempt {attempt} of {settings.Attempts}, retrying in {settings.DelayBetweenAttempts}");
    }
}
