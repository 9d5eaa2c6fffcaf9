/*
 * Chooses the async policy for an HTTP request: a shared retry policy for any exception, or a
 * shared no-op policy when the request has retries turned off.
 */
using EasyStorage.Common.Infrastructure.Logger;
using Polly;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class PollyPolicyService : IPollyPolicyService
    {
        private static readonly IAsyncPolicy NoOpPolicy = Policy.NoOpAsync();
        private readonly IAsyncPolicy _retryPolicy;

        public PollyPolicyService(ILoggerServiceBase logger)
        {
            // Three retries allow up to four attempts in all, with no delay between them. A
            // warning is logged before each retry.
            _retryPolicy = Policy.Handle<Exception>().RetryAsync(3,
                onRetry: (exception, retryCount) =>
                    logger.CreateEvent($"[RETRY] HTTP request failed. Attempt {retryCount}/3. Error: {exception.Message}")
                    .LogWarning());
        }

        public IAsyncPolicy GetHttpRequestPolicy(IHttpClientRequest request) =>
            !request.IsRetryEnabled()
                ? NoOpPolicy
                : _retryPolicy;
    }
}
