using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.RetryableOperation;

public interface IRetryableOperationService
{
    /// <summary>
    /// Processes an asynchronous operation with retries if needed.
    /// If the operation can't be completed after all retries, an exception is thrown.
    /// operationName will be considered as an additional identifier when logging the exception so the developer could easily search for the exception.
    /// </summary>
    Task Process(Func<Task> operation, string operationName);

    /// <summary>
    /// Processes a synchronous operation with retries if needed.
    /// If the operation can't be completed after all retries, an exception is thrown.
    /// operationName will be considered as an additional identifier when logging the exception so the developer could easily search for the exception.
    /// </summary>
    Task Process(Action operation, string operationName);
}
