/*
 * Builds HttpClientService instances for a base URL, combining the shared policy, logging, time
 * and error services with the caller's hooks. Each service gets a delegate that obtains a
 * RestSharp client from a leased cache when called. The cache key is built from the base URL, the
 * timeout and the object identity of the interceptors, the cookie container and the JSON callback.
 * Calls with the same settings therefore share one client for up to 300 seconds. A static lock
 * serialises lookup and creation across all factory instances.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors;
using EasyStorage.Common.Infrastructure.Cache;
using EasyStorage.Common.Infrastructure.HttpClient.Authenticator;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Common.Infrastructure.Url;
using RestSharp;
using RestSharp.Interceptors;
using RestSharp.Serializers.Json;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class HttpClientServiceFactory
    {
        private readonly IPollyPolicyService _policyService;
        private readonly ILoggerService<HttpClientService> _loggerService;
        private readonly ITimeService _timeService;
        private readonly IBusinessErrorHandler _businessErrorHandler;
        private readonly IEasyStorageLeasedObjectCache _easyStorageMemoryCache;
        private readonly SystemTextJsonOptionsFactoryService _jsonOptionsFactoryService;

        /// <summary>
        /// This prefix marks the cache keys used here, and cached clients expire after 300 seconds.
        /// </summary>
        private const string HttpClientServiceFactoryCacheKey = "HttpClientServiceFactoryCacheKey";
        private const int HttpClientServiceFactoryCacheDurationInSeconds = 300;

        public HttpClientServiceFactory(
            IPollyPolicyService policyService,
            ILoggerService<HttpClientService> loggerService,
            ITimeService timeService,
            IBusinessErrorHandler businessErrorHandler,
            IEasyStorageLeasedObjectCache easyStorageMemoryCache,
            SystemTextJsonOptionsFactoryService jsonOptionsFactoryService)
        {
            _policyService = policyService;
            _loggerService = loggerService;
            _timeService = timeService;
            _businessErrorHandler = businessErrorHandler;
            _easyStorageMemoryCache = easyStorageMemoryCache;
            _jsonOptionsFactoryService = jsonOptionsFactoryService;
        }

        public IHttpClientService GetClient(Uri url,
            Func<IHttpClientRequest, Task>? beforeRequestCallback = null,
            Func<IHttpClientRequest, HttpResult, Task>? afterRequestCallback = null,
            Action<HttpResult>? onErrorCallback = null,
            Func<Exception, ErrorType?>? additionalResultErrorTypeHandler = null,
            int requestTimeoutSeconds = 120)
        {
            // The URL is passed through RemovePathAndQuery before it becomes the base address.
            // This overload leaves the policy, internal-client and JSON-options hooks null.
            var apiBaseUrl = url.RemovePathAndQuery();

            return GetClient(
                apiBaseUrl: apiBaseUrl.AbsoluteUri,
                beforeRequestCallback: beforeRequestCallback,
                afterRequestCallback: afterRequestCallback,
                onErrorCallback: onErrorCallback,
                additionalResultErrorTypeHandler: additionalResultErrorTypeHandler,
                requestTimeoutSeconds: requestTimeoutSeconds);
        }

        public IHttpClientService GetClient(
            string apiBaseUrl,
            Func<IHttpClientRequest, Task>? beforeRequestCallback = null,
            Func<IHttpClientRequest, HttpResult, Task>? afterRequestCallback = null,
            Func<IHttpClientRequest, Task>? beforeExecutionPolicyCallback = null,
            Func<IHttpClientRequest, Task>? afterExecutionPolicyCallback = null,
            Func<IHttpClientRequest, Task>? beforeInternalClientCallback = null,
            Func<IHttpClientRequest, Task>? afterInternalClientCallback = null,
            Action<HttpResult>? onErrorCallback = null,
            Func<Exception, ErrorType?>? additionalResultErrorTypeHandler = null,
            int requestTimeoutSeconds = 120,
            Action<JsonSerializerOptions>? configureJsonOptions = null)
        {
            // No client is created here. HttpClientService calls this delegate with its own
            // options, and the delegate first writes the timeout from this call into them,
            // replacing any earlier value.
            return new HttpClientService(options =>
                {
                    options.RequestTimeoutSeconds = requestTimeoutSeconds;
                    return GetRestSharpClient(apiBaseUrl, options, configureJsonOptions);
                }, 
                _policyService, 
                _loggerService, 
                _timeService, 
                _businessErrorHandler, 
                beforeRequestCallback, 
                afterRequestCallback, 
                beforeExecutionPolicyCallback, 
                afterExecutionPolicyCallback, 
                beforeInternalClientCallback, 
                afterInternalClientCallback, 
                onErrorCallback, 
                additionalResultErrorTypeHandler);
        }

        #region Private
        private ILease<RestSharp.RestClient> GetRestSharpClient(string apiBaseUrl, HttpClientOptions? clientOptions, Action<JsonSerializerOptions>? configureJsonOptions = null)
        {
            // The lock is static, so two threads asking for the same key cannot both build a
            // client.
            lock (Lock)
            {
                // The interceptors, cookie container and JSON callback enter the key by reference
                // identity through RuntimeHelpers.GetHashCode, not by content, and null
                // contributes 0. A new delegate or list on every call therefore creates a new
                // cache entry every time. AuthenticatorProvider is not part of the key.
                var key = HttpClientServiceFactoryCacheKey + ":" + apiBaseUrl
                    + ":" + clientOptions?.RequestTimeoutSeconds
                    + ":" + RuntimeHelpers.GetHashCode(clientOptions?.Interceptors)
                    + ":" + RuntimeHelpers.GetHashCode(clientOptions?.CookieContainer)
                    + ":" + RuntimeHelpers.GetHashCode(configureJsonOptions);
                // A non-null value means a cache hit, and the lease is handed to the caller as it
                // is.
                var cachedClient = _easyStorageMemoryCache.TryGetValue<RestSharp.RestClient>(key);
                if (cachedClient.Value != null)
                {
                    return cachedClient;
                }
                // On a miss, the empty lease is disposed before a new client is built.
                cachedClient.Dispose();

                // With ThrowOnAnyError false, RestSharp reports failures in the response instead
                // of throwing.
                var options = new RestSharp.RestClientOptions
                {
                    BaseUrl = new Uri(apiBaseUrl),
                    ThrowOnAnyError = false
                };

                if (clientOptions != null)
                {
                    if (clientOptions.RequestTimeoutSeconds != null)
                        options.Timeout = TimeSpan.FromMilliseconds(clientOptions.RequestTimeoutSeconds.Value * 1000);

                    if (clientOptions.Interceptors != null)
                        options.Interceptors.AddRange(clientOptions.Interceptors);

                    // The cookie container is assigned even when it is null.
                    options.CookieContainer = clientOptions.CookieContainer;
                }

                // Each client gets a fresh options object from the factory, so the configure
                // callback changes only this client's serializer settings.
                var jsonOptions = _jsonOptionsFactoryService.Create();
                configureJsonOptions?.Invoke(jsonOptions);
                var restClient = new RestClient(options, configureSerialization: s => s.UseSystemTextJson(jsonOptions));
                // The new client is stored for 300 seconds, and the lease that Set returns goes to
                // the caller.
                return _easyStorageMemoryCache.Set(key, restClient, TimeSpan.FromSeconds(HttpClientServiceFactoryCacheDurationInSeconds), leaseOnlyIfSuccess: true);
            }
        }
        #endregion
        
        #region Lock

        private static readonly Object Lock = new();

        #endregion

        #region Inner Types

        /// <summary>
        /// These options are passed into the delegate. GetRestSharpClient reads only the timeout,
        /// the interceptors and the cookie container from them.
        /// </summary>
        public class HttpClientOptions
        {
            public int? RequestTimeoutSeconds { get; set; }
            public IEnumerable<Interceptor>? Interceptors { get; set; }
            public Func<IHttpClientAuthenticator>? AuthenticatorProvider { get; set; }
            public CookieContainer? CookieContainer { get; set; }
        }

        #endregion
    }
}
