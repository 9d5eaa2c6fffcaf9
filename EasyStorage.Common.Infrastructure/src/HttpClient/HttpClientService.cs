/*
 * Sends HTTP requests through a leased RestSharp client wrapped in a Polly policy, and turns
 * failures of the request itself into an HttpResult instead of throwing. Plain requests flow
 * Execute → ExecuteInternal → ExecuteRequestWithPolicy. API requests are first posted as JSON to a
 * URL derived from their type, then unwrapped from a nested HttpResult, and their error list is
 * handed to the business and request error handlers. Optional callbacks run around the whole
 * request, around the policy and around each client attempt. The authenticator and cookie
 * container are mutable fields set through fluent methods and read on every request, so configure
 * them before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using System.IO;
using RestSharp;
using EasyStorage.Common.Infrastructure.RequestErrors;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using EasyStorage.Common.Infrastructure.BusinessErrors;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.HttpClient.Authenticator;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Cache;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    /// <summary>
    /// A single instance keeps one authenticator and one cookie container, and every request it
    /// sends shares them.
    /// </summary>
    public class HttpClientService : IHttpClientService
    {
        /// <summary>
        /// Called once per attempt with the options for that attempt; the returned lease is
        /// disposed right after the call, so no client is held between requests.
        /// </summary>
        private readonly Func<HttpClientServiceFactory.HttpClientOptions, ILease<RestSharp.RestClient>> _restSharpClientProvider;
        private readonly IPollyPolicyService _pollyPolicyService;
        private readonly ILoggerService<HttpClientService> _loggerService;
        private readonly ITimeService _timeService;
        private readonly IBusinessErrorHandler _businessErrorHandler;
        /// <summary>
        /// This callback and the after-request callback wrap the whole request in ExecuteInternal,
        /// outside any retry, and also run in DownloadFile.
        /// </summary>
        private readonly Func<IHttpClientRequest, Task>? _beforeRequestCallback;
        private readonly Func<IHttpClientRequest, HttpResult, Task>? _afterRequestCallback;
        /// <summary>
        /// The execution-policy callbacks run once around the Polly execution, while the
        /// internal-client callbacks run inside it, once per attempt.
        /// </summary>
        private readonly Func<IHttpClientRequest, Task>? _beforeExecutionPolicyCallback;
        private readonly Func<IHttpClientRequest, Task>? _afterExecutionPolicyCallback;
        private readonly Func<IHttpClientRequest, Task>? _beforeInternalClientCallback;
        private readonly Func<IHttpClientRequest, Task>? _afterInternalClientCallback;
        /// <summary>
        /// Receives the failed result before it is logged, and runs only on the failure branch of
        /// ExecuteInternal.
        /// </summary>
        private readonly Action<HttpResult>? _onErrorCallback;
        /// <summary>
        /// Consulted only for exceptions that are neither network nor cancellation types; a null
        /// return leaves ClientErrorType unset.
        /// </summary>
        private readonly Func<Exception, ErrorType?>? _additionalResultErrorTypeHandler;

        /// <summary>
        /// Each Add* method replaces the previous value, so the last one configured wins.
        /// </summary>
        private IHttpClientAuthenticator? _authenticator;

        /// <summary>
        /// A failed response with one of these codes is returned normally rather than thrown, so
        /// the policy does not retry it.
        /// </summary>
        protected int[] NotRetryableStatusCodes { get; } = { 422, 401, 403 };
        public const int Status422UnprocessableEntity = 422;
        /// <summary>
        /// Passed into the client options for every attempt in ExecuteRequestWithPolicy; null until
        /// SetCookieContainer is called.
        /// </summary>
        private CookieContainer? _cookieContainer;

        public HttpClientService(
            Func<HttpClientServiceFactory.HttpClientOptions, ILease<RestSharp.RestClient>> restSharpClientProvider,
            IPollyPolicyService pollyPolicyService,
            ILoggerService<HttpClientService> loggerService,
            ITimeService timeService,
            IBusinessErrorHandler businessErrorHandler,
            Func<IHttpClientRequest, Task>? beforeRequestCallback = null,
            Func<IHttpClientRequest, HttpResult, Task>? afterRequestCallback = null,
            Func<IHttpClientRequest, Task>? beforeExecutionPolicyCallback = null,
            Func<IHttpClientRequest, Task>? afterExecutionPolicyCallback = null,
            Func<IHttpClientRequest, Task>? beforeInternalClientCallback = null,
            Func<IHttpClientRequest, Task>? afterInternalClientCallback = null,
            Action<HttpResult>? onErrorCallback = null,
            Func<Exception, ErrorType?>? additionalResultErrorTypeHandler = null
        )
        {
            _restSharpClientProvider = restSharpClientProvider;
            _pollyPolicyService = pollyPolicyService;
            _loggerService = loggerService;
            _timeService = timeService;
            _businessErrorHandler = businessErrorHandler;
            _beforeRequestCallback = beforeRequestCallback;
            _afterRequestCallback = afterRequestCallback;
            _beforeExecutionPolicyCallback = beforeExecutionPolicyCallback;
            _afterExecutionPolicyCallback = afterExecutionPolicyCallback;
            _beforeInternalClientCallback = beforeInternalClientCallback;
            _afterInternalClientCallback = afterInternalClientCallback;
            _onErrorCallback = onErrorCallback;
            _additionalResultErrorTypeHandler = additionalResultErrorTypeHandler;
        }

        /// <summary>
        /// The server wraps its payload in its own HttpResult, so the transport result is
        /// HttpResult&lt;HttpResult&lt;TResponse&gt;&gt;, and this method collapses the two layers
        /// into one.
        /// </summary>
        private async Task<HttpResult<TResponse>> ExecuteApi<TResponse, TBaseRequestException>(
            EasyStorageApiRequest<TResponse, TBaseRequestException> request,
            IRequestErrorHandler<TBaseRequestException>? errorHandler = null,
            CancellationToken cancellationToken = default
        )
            where TResponse : class
            where TBaseRequestException : RequestException
        {
            // Takes the first URL generated for the request's concrete type; if none exists, url
            // is null and "/" + null yields just "/".
            var url = EasyStorageApiRequestService
                .GenerateRequestUrls(request.GetType())
                .FirstOrDefault();

            var apiHttpRequest = CreateRequest()
                .SetResource("/" + url)
                .SetMethodPost();

            // The request object itself is serialized as the JSON body.
            apiHttpRequest.AddJsonBody(request);

            var requestResult = await ExecuteInternal<HttpResult<TResponse>>(
                apiHttpRequest,
                cancellationToken,
                (HttpClientRequest)apiHttpRequest
            );

            // Error handlers run before the result is returned, even when the outer call
            // succeeded, because the envelope may still carry errors.
            HandleErrors(requestResult, errorHandler);

            // A successful transport call with a body returns the server's envelope unchanged,
            // including any errors it holds.
            if (requestResult.Success && requestResult.ResponseData != null)
                return requestResult.ResponseData;

            // Otherwise a new result is built that prefers the envelope's error fields and falls
            // back to the transport-level ones; ErrorCode and ErrorDataDictionary come only from
            // the envelope.
            return new HttpResult<TResponse>
            {
                Success = requestResult.Success,
                ErrorType = requestResult.ErrorType,
                Errors = requestResult.ResponseData?.Errors ?? requestResult.Errors,
                ErrorMessage = requestResult.ResponseData?.ErrorMessage ?? requestResult.ErrorMessage,
                ClientErrorException = requestResult.ResponseData?.ClientErrorException ?? requestResult.ClientErrorException,
                ErrorCode = requestResult.ResponseData?.ErrorCode,
                ErrorDataDictionary = requestResult.ResponseData?.ErrorDataDictionary,
            };
        }

        public async Task<HttpResult<TResponse>> Execute<TResponse>(EasyStorageApiRequest<TResponse, NoRequestException> request, CancellationToken cancellationToken = default)
            where TResponse : class
        {
            // No error handler is passed, so request errors from this overload are not dispatched
            // anywhere.
            return await ExecuteApi(request, cancellationToken: cancellationToken);
        }

        public async Task<HttpResult<TResponse>> Execute<TResponse, TBaseRequestException>(
            EasyStorageApiRequest<TResponse, TBaseRequestException> request,
            IRequestErrorHandler<TBaseRequestException> errorHandler,
            CancellationToken cancellationToken = default
        )
            where TResponse : class
            where TBaseRequestException : RequestException
        {
            return await ExecuteApi(request, errorHandler, cancellationToken);
        }

        private void HandleErrors<TResponse, TBaseRequestException>(
            HttpResult<HttpResult<TResponse>> result,
            IRequestErrorHandler<TBaseRequestException>? errorHandler = null
        )
            where TResponse : class
        {
            // A missing envelope or error list becomes an empty list, so both handlers are still
            // called, with empty lists.
            var errors = result.ResponseData?.Errors ?? new List<EasyStorageBaseException>();

            // Only a count above one is logged; every error is still dispatched below.
            if (errors.Count > 1)
            {
                // Business and request exceptions are the only ones whose codes go into the log
                // property; other error types are counted but listed without a code.
                var errorCodes = errors.OfType<BusinessException>().Select(x => x.ErrorCode)
                    .Concat(errors.OfType<RequestException>().Select(x => x.ErrorCode));
                _loggerService.CreateEvent($"{errors.Count} errors received. Mobile application supports only one error per request.")
                    .AddProperty("errors", errorCodes)
                    .LogError();
            }

            var businessErrors = errors.OfType<BusinessException>().ToList();

            _businessErrorHandler.HandleErrors(businessErrors);

            // Only errors of the caller's TBaseRequestException type reach its handler.
            var requestErrors = errors.OfType<TBaseRequestException>().ToList();

            errorHandler?.HandleErrors(requestErrors);
        }

        public virtual Task<HttpResult<TResponse>> Execute<TResponse>(
            IHttpClientRequest request,
            CancellationToken cancellationToken = default
        )
        {
            // The pattern match both checks the type and yields the concrete request, which is
            // needed for its RestRequest further down.
            if (request is not HttpClientRequest httpClientRequest)
            {
                throw new ArgumentException("Request has to be HttpClientRequest", nameof(request));
            }

            return ExecuteInternal<TResponse>(request, cancellationToken, httpClientRequest);
        }


        /// <summary>
        /// Order: authenticate, before-request callback, policy execution, result mapping, then the
        /// after-request callback in finally. Failures in the request itself come back as a failed
        /// HttpResult. Exceptions from the authenticator propagate to the caller.
        /// </summary>
        private async Task<HttpResult<T>> ExecuteInternal<T>(
            IHttpClientRequest request,
            CancellationToken cancellationToken,
            HttpClientRequest httpClientRequest
        )
        {
            // Authentication happens only when the request asks for it and an authenticator has
            // been configured; otherwise the request goes out as it is.
            if (request.GetAuthorizeRequest() && _authenticator != null)
            {
                await _authenticator.Authenticate(request, this, cancellationToken);
            }

            // A failing callback is logged and the request still proceeds.
            if (_beforeRequestCallback != null)
            {
                try
                {
                    await _beforeRequestCallback(request);
                }
                catch (Exception exception)
                {
                    _loggerService.CreateEvent($"Unhandled exception during httpclient request - before request callback.")
                        .AddException(exception)
                        .LogError();

                    // Dont crash current processes
                }
            }

            // Initialised so the finally block always has a result to pass to the after-request
            // callback.
            HttpResult<T> httpResult = new HttpResult<T>();

            try
            {
                try
                {
                    var requestResult = await ExecuteRequestWithPolicy<T>(request, cancellationToken, httpClientRequest);

                    // Because && binds tighter than ||, this reads FinalException != null ||
                    // (ErrorException != null && status != 422). A 422 is never thrown in the
                    // policy, so it skips this branch and lands below as an unsuccessful result
                    // with its status code and content.
                    if (requestResult.FinalException != null || requestResult.Result?.Response.ErrorException != null &&
                        requestResult.Result.Response.StatusCode != HttpStatusCode.UnprocessableEntity)
                    {
                        httpResult = new HttpResult<T>
                        {
                            Success = false,
                        };

                        // When the policy gave up on a thrown response, the last response travels
                        // inside the exception, so its data and raw content are taken from there.
                        if (requestResult.FinalException is EasyStorageHttpException<T> httpException)
                        {
                            httpResult.ResponseData = httpException.ResponseGeneric.Data;
                            httpResult.ResponseContent = httpException.ResponseGeneric.Content;
                        }
                        else if (requestResult.Result?.Response != null)
                        {
                            httpResult.ResponseData = requestResult.Result.Response.Data;
                            httpResult.ResponseContent = requestResult.Result.Response.Content;
                        }

                        // The policy's final exception takes precedence over the response's own
                        // error exception.
                        SetTargetExceptionAndErrorType(httpResult, requestResult.FinalException ?? requestResult.Result?.Response?.ErrorException);

                        try
                        {
                            // The callback sees the result before ClientIsErrorHandled is checked
                            // below, so whatever it does to the result affects whether the error
                            // is logged.
                            _onErrorCallback?.Invoke(httpResult);
                        }
                        catch (Exception exception)
                        {
                            _loggerService.CreateEvent($"Unhandled exception during httpclient request - on error callback.")
                                .AddException(exception)
                                .LogError();

                            // Dont crash current processes
                        }

                        if (!httpResult.ClientIsErrorHandled)
                        {
                            LogRequestErrors(httpClientRequest, httpResult, requestResult);
                        }
                    }
                    else if (requestResult.Result != null)
                    {
                        httpResult = new HttpResult<T>
                        {
                            Success = requestResult.Result.Response.IsSuccessful &&
                                      requestResult.Result.Response.ErrorException == null,
                            ResponseData = requestResult.Result.Response.Data,
                            StatusCode = requestResult.Result.Response.StatusCode
                        };

                        // Raw content is kept only on failure, for diagnostics.
                        if (!httpResult.Success)
                        {
                            httpResult.ResponseContent = requestResult.Result.Response.Content;
                        }
                    }
                }
                catch (Exception exception)
                {
                    httpResult = new HttpResult<T>();
                    SetTargetExceptionAndErrorType(httpResult, exception);

                    _loggerService.CreateEvent($"Unhandled exception during httpclient request.")
                        .AddException(exception)
                        .LogWarning();
                }
            }
            finally
            {
                // Runs after success, captured failure or a caught exception, always with the
                // final httpResult.
                try
                {
                    if (_afterRequestCallback != null)
                    {
                        await _afterRequestCallback(request, httpResult);
                    }
                }
                catch (Exception exception)
                {
                    _loggerService.CreateEvent($"Unhandled exception during httpclient request - after request callback.")
                        .AddException(exception)
                        .LogError();

                    // Dont crash current processes
                }
            }

            return httpResult;
        }

        /// <summary>
        /// Unwraps up to two layers before classifying. For example, an EasyStorageHttpException
        /// whose response error is an HttpRequestException with an inner SocketException ends up as
        /// the SocketException, and the result gets ErrorType.Network and the response status code.
        /// </summary>
        private void SetTargetExceptionAndErrorType<T>(HttpResult<T> result, Exception? exception)
        {
            if (exception is EasyStorageHttpException httpException && httpException.Response.ErrorException != null)
            {
                exception = httpException.Response.ErrorException;
                result.StatusCode = httpException.Response.StatusCode;
            }

            if (exception is HttpRequestException httpRequestException && httpRequestException.InnerException != null)
            {
                exception = httpRequestException.InnerException;
            }

            if (exception != null)
            {
                // Message and exception are recorded for any non-null exception, even when no
                // error type below matches.
                result.ErrorMessage = exception.Message;
                result.ClientErrorException = exception;

                if (exception is WebException or SocketException or IOException)
                {
                     result.ClientErrorType = ErrorType.Network;
                }
                else if (exception is TaskCanceledException or OperationCanceledException)
                {
                    result.ClientErrorType = ErrorType.RequestCancelled;
                }
                else if (_additionalResultErrorTypeHandler != null)
                {
                    var additionalClientErrorType = _additionalResultErrorTypeHandler.Invoke(exception);

                    if (additionalClientErrorType.HasValue)
                    {
                        result.ClientErrorType = additionalClientErrorType.Value;
                    }
                }
            }
        }


        /// <summary>
        /// Task.Run with the token means a token that is already cancelled yields a cancelled task
        /// without running the body; ExecuteInternal turns that into RequestCancelled.
        /// </summary>
        private async Task<PolicyResult<HttpResultResponse<T>>> ExecuteRequestWithPolicy<T>(IHttpClientRequest request, CancellationToken cancellationToken, HttpClientRequest httpClientRequest)
        {
            return await Task.Run(async () =>
            {
                // The policy is chosen per request, so retry behaviour can differ between
                // requests.
                var policy = _pollyPolicyService.GetHttpRequestPolicy(request);

                if (_beforeExecutionPolicyCallback != null)
                {
                    await _beforeExecutionPolicyCallback(request);
                }

                // ExecuteAndCaptureAsync does not rethrow; an exception that outlives the policy
                // lands in FinalException, and a returned value lands in Result.
                var requestResult = await policy.ExecuteAndCaptureAsync(async () =>
                {
                    if (_beforeInternalClientCallback != null)
                    {
                        await _beforeInternalClientCallback(request);
                    }

                    RestResponse<T> response;

                    // A fresh lease per attempt carries the current cookie container; it is
                    // disposed before the response is inspected.
                    using (var restSharpClientLease = _restSharpClientProvider(new HttpClientServiceFactory.HttpClientOptions()
                    {
                        CookieContainer = _cookieContainer
                    }))
                    {
                        response = await restSharpClientLease.Value.ExecuteAsync<T>(httpClientRequest.RestRequest, cancellationToken);
                    }

                    if (_afterInternalClientCallback != null)
                    {
                        await _afterInternalClientCallback(request);
                    }

                    // When the caller cancelled, the response is returned instead of thrown, so
                    // the policy does not retry a cancelled request.
                    if (response.ErrorException is TaskCanceledException && cancellationToken.IsCancellationRequested)
                    {
                        return new HttpResultResponse<T>(response);
                    }

                    // Throwing is what lets the policy retry: a 500, for example, is thrown and
                    // may be retried, while a 401 is returned at once.
                    if (response.ErrorException != null || response.IsSuccessful == false)
                    {
                        if (!NotRetryableStatusCodes.Contains((int)response.StatusCode))
                        {
                            throw new EasyStorageHttpException<T>(response);
                        }
                    }

                    return new HttpResultResponse<T>(response);
                });

                // Runs once after the policy finishes, whether the last attempt succeeded or
                // failed.
                if (_afterExecutionPolicyCallback != null)
                {
                    await _afterExecutionPolicyCallback(request);
                }

                return requestResult;
            }, cancellationToken);
        }

        /// <summary>
        /// Like the other Add* methods, returns this so configuration calls can be chained.
        /// </summary>
        public IHttpClientService AddHttpBasicAuthentication(string userName, string password)
        {
            _authenticator = new HttpBasicAuthenticator(userName, password);
            return this;
        }

        public IHttpClientService AddOauthTokenAuthentication(string token)
        {
            // Receives the time service, which the token authenticator can use to judge token
            // lifetime.
            _authenticator = new OAuthTokenAuthenticator(token, _timeService);
            return this;
        }

        public IHttpClientService AddOauthTokenAuthentication(string accessTokenUrl, string clientId, string clientSecret)
        {
            _authenticator = new OAuthTokenAuthenticator(accessTokenUrl, clientId, clientSecret, _timeService);
            return this;
        }

        public IHttpClientService AddCustomAuthenticator(IHttpClientAuthenticator authenticator)
        {
            _authenticator = authenticator;
            return this;
        }

        /// <summary>
        /// Gathers every chunk into memory, so the whole body is held at once.
        /// </summary>
        public async Task<byte[]> DownloadFile(IHttpClientRequest request, CancellationToken cancellationToken)
        {
            var data = new List<byte>();

            await DownloadFile(request, (buffer, bytesRead, _) =>
            {
                // The buffer is reused between reads and the last read is usually partial, so only
                // the first bytesRead bytes are copied.
                data.AddRange(buffer.Take(bytesRead));

                return Task.CompletedTask;
            }, cancellationToken);

            return data.ToArray();
        }

        /// <summary>
        /// Unlike Execute, there is no policy, no retry and no HttpResult: exceptions from the
        /// authenticator, the before-request callback or the stream propagate to the caller, and
        /// the after-request callback runs only after a complete download, with a null result.
        /// </summary>
        public async Task DownloadFile(IHttpClientRequest request, IHttpClientService.DownloadBufferCallback downloadBufferCallback, CancellationToken cancellationToken = default, int bufferSize = 102400, string? contentType = null)
        {
            if (request is not HttpClientRequest httpClientRequest)
            {
                throw new ArgumentException("Request has to be HttpClientRequest", nameof(request));
            }

            await Task.Run(async () =>
            {
                if (request.GetAuthorizeRequest() && _authenticator != null)
                {
                    await _authenticator.Authenticate(request, this, cancellationToken);
                }

                if (_beforeRequestCallback != null)
                {
                    await _beforeRequestCallback(request);
                }

                // The Accept header is added only when a non-blank content type is given.
                if (!string.IsNullOrWhiteSpace(contentType))
                {
                    httpClientRequest.RestRequest.AddHeader("Accept", contentType);
                }

                long? contentLength = null;

                // Returning once the headers arrive lets the body be read as a stream instead of
                // being buffered whole.
                httpClientRequest.RestRequest.CompletionOption = HttpCompletionOption.ResponseHeadersRead;

                // Captures Content-Length when the response arrives; it stays null if the server
                // omits it, and that value is passed to every chunk callback.
                var interceptor = new OnAfterRequestInterceptor(
                    message =>
                    {
                        contentLength = message.Content.Headers.ContentLength;
                        return default;
                    }
                );

                // This lease gets only the interceptor, not the cookie container, and is disposed,
                // along with the stream, when the lambda ends.
                using var restSharpClientLease = _restSharpClientProvider(new HttpClientServiceFactory.HttpClientOptions()
                {
                    Interceptors = new[] { interceptor }
                });

                using var stream = await restSharpClientLease.Value.DownloadStreamAsync(httpClientRequest.RestRequest, cancellationToken);

                var buffer = new byte[bufferSize];

                if (stream == null)
                {
                    throw new ArgumentNullException(nameof(stream));
                }

                int bytesRead;

                // Reads until the stream returns zero. With the default 102400-byte buffer, a
                // 250000-byte body might arrive as 102400, 102400 and 45200 bytes, though a read
                // may return fewer bytes than requested.
                while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    await downloadBufferCallback(buffer, bytesRead, contentLength);
                }
            }, cancellationToken);

            if (_afterRequestCallback != null)
            {
                await _afterRequestCallback(request, null);
            }
        }

        /// <summary>
        /// Attaches request and response details to a logging scope so that the single event logged
        /// at the end carries them.
        /// </summary>
        private void LogRequestErrors<T>(HttpClientRequest request,
            HttpResult<T> result, PolicyResult<HttpResultResponse<T>> policyResult)
        {
            using var logContextScope = new LoggerContextScope();

            try
            {
                logContextScope.SetProperty(new LoggerContextProperty("RequestDateTime", _timeService.GetCurrentDateTime()));

                if (!string.IsNullOrWhiteSpace(request.GetResource()))
                {
                    logContextScope.SetProperty(new LoggerContextProperty("HttpRequestResource", request.GetResource()));
                }

                // Every request parameter becomes its own property, named by prefixing the
                // parameter name.
                foreach (var requestParameter in request.GetRequestParameters())
                {
                    var name = requestParameter.Name;
                    // We dont want to serialize it, might contain complex data, loosing type information, whatever, we better use ToString

                    logContextScope.SetProperty(new LoggerContextProperty("HttpRequestParameter_" + name, requestParameter.Value, true));
                }

                // Response details exist only when the policy's final exception carried a
                // response; the content is cut to 1000 characters.
                if (policyResult.FinalException is EasyStorageHttpException httpException && httpException.Response != null)
                {
                    logContextScope.SetProperty(new LoggerContextProperty("HttpResponseContent", httpException.Response.Content.TruncateIfLonger(1000)));
                    logContextScope.SetProperty(new LoggerContextProperty("HttpResponseStatusCode", (int)httpException.Response.StatusCode));
                }
            }
            catch
            {// make sure logging exception doesn't cause more harm
            }

            // Network and cancellation failures are expected in normal operation, so they are
            // logged at warning level; everything else is an error.
            if (result.ClientErrorType == ErrorType.Network || result.ClientErrorType == ErrorType.RequestCancelled)
            {
                _loggerService.CreateEvent($"Error during httpclient request")
                    .AddException(result.ClientErrorException)
                    .LogWarning();
                return;
            }

            _loggerService.CreateEvent($"Error during httpclient request")
                .AddException(result.ClientErrorException)
                .LogError();
        }

        public IHttpClientRequest CreateRequest()
        {
            // Each call returns a new, independent request object for the caller to configure.
            return new HttpClientRequest();
        }

        /// <summary>
        /// Passing null clears the container; the change applies from the next attempt onward.
        /// </summary>
        public IHttpClientService SetCookieContainer(CookieContainer? container)
        {
            _cookieContainer = container;
            return this;
        }
    }
}
