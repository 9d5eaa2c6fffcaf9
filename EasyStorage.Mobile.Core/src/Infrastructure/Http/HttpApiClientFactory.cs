/*
 * Builds HTTP clients for the app's API from the persisted API URL and wraps every request in
 * logging, progress and error-notification hooks. The three public methods choose a base URL: the
 * mobile v1 path or the bare API root. The authorized one also attaches the stored user token. All
 * three go through GetClient, which passes the underlying factory a set of callbacks. Before a
 * request the callbacks add correlation query parameters, record a breadcrumb and show a progress
 * message keyed by request id. After it they hide that message, record the response, log failures,
 * notify the user of unhandled errors and warn on slow calls.
 */
using System.Net;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Core.Infrastructure.Exceptions;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Mobile.Core.Infrastructure.Http;

public class HttpApiClientFactory
{
    private readonly ILoggerService<HttpApiClientFactory> _loggerService;
    private readonly IGlobalStateService _globalStateService;
    private readonly IPersistentSettingsService _persistentSettingsService;
    private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
    private readonly INotificationService _notificationService;
    private readonly ILocalizationService _localizationService;
    private readonly IProgressMessageService _progressMessageService;
    private readonly HttpClientServiceFactory _httpClientServiceFactory;
    private readonly ITimeService _timeService;
    private readonly DefaultJsonService _jsonService;
    private readonly IDeviceInfo _deviceInfo;
    private readonly IJavaNativeToDotnetExceptionConverter _javaNativeToDotnetExceptionConverter;

    /// <summary>
    /// Only stores the injected services; none of them is checked for null here.
    /// </summary>
    public HttpApiClientFactory(
        ILoggerService<HttpApiClientFactory> loggerService,
        IGlobalStateService globalStateService,
        IPersistentSettingsService persistentSettingsService,
        LoggerLastUserActionsService loggerLastUserActionsService,
        INotificationService notificationService,
        ILocalizationService localizationService,
        IProgressMessageService progressMessageService,
        HttpClientServiceFactory httpClientServiceFactory,
        ITimeService timeService,
        DefaultJsonService jsonService,
        IDeviceInfo deviceInfo,
        IJavaNativeToDotnetExceptionConverter javaNativeToDotnetExceptionConverter)
    {
        _loggerService = loggerService;
        _globalStateService = globalStateService;
        _persistentSettingsService = persistentSettingsService;
        _loggerLastUserActionsService = loggerLastUserActionsService;
        _notificationService = notificationService;
        _localizationService = localizationService;
        _progressMessageService = progressMessageService;
        _httpClientServiceFactory = httpClientServiceFactory;
        _timeService = timeService;
        _jsonService = jsonService;
        _deviceInfo = deviceInfo;
        _javaNativeToDotnetExceptionConverter = javaNativeToDotnetExceptionConverter;
    }

    public IHttpClientService GetMobileApiNotAuthorizedClient(Action<HttpResult>? onErrorCallback = null)
    {
        return GetClient($"{_persistentSettingsService.GetSettings().ApiUrl?.Trim()}/api/mobile/v1/",
            onErrorCallback);
    }

    public IHttpClientService GetMobileApiAuthorizedClient(Action<HttpResult>? onErrorCallback = null)
    {
        // A blank token is only logged as an error; the client is still built and the blank token
        // is still attached below.
        if (string.IsNullOrWhiteSpace(_globalStateService.UserData.Token))
        {
            _loggerService
                .CreateEvent(
                    $"User auth token empty while creating http client. Token: {_globalStateService.UserData.Token}. User data object: {_jsonService.Serialize(_globalStateService.UserData)}")
                .LogError();
        }

        // Uses the same base URL as the unauthorized mobile client and differs only in the OAuth
        // token taken from the current user data.
        return GetClient($"{_persistentSettingsService.GetSettings().ApiUrl?.Trim()}/api/mobile/v1/", onErrorCallback)
            .AddOauthTokenAuthentication(_globalStateService.UserData.Token);
    }

    public IHttpClientService GetApiNotAuthorizedClient(Action<HttpResult>? onErrorCallback = null)
    {
        // The trimmed API root with no path suffix, for endpoints outside the mobile v1 route.
        return GetClient($"{_persistentSettingsService.GetSettings().ApiUrl?.Trim()}", onErrorCallback);
    }

    private IHttpClientService GetClient(string apiBaseUrl, Action<HttpResult>? onErrorCallback = null)
    {
        // Captured by both the before and after callbacks of the one client returned here. It
        // stays null until a before callback runs, and while it is null the slow-request check is
        // skipped.
        DateTime? requestExecutionStart = null;

        return _httpClientServiceFactory.GetClient(apiBaseUrl,

            beforeRequestCallback: (request) =>
            {
                requestExecutionStart = _timeService.GetCurrentDateTime();

                // These three parameters tie the server-side logs to this request, user and
                // device. With no UserData the user id parameter gets a null value.
                request.AddQueryParameter("RequestCorrelationId", request.GetRequestId());
                request.AddQueryParameter("RequestCorrelationUserId", _globalStateService?.UserData?.Id.ToString());
                request.AddQueryParameter("RequestCorrelationMobileDeviceId", _deviceInfo.GetDeviceId());

                // A failing breadcrumb is logged at info level and swallowed so it cannot stop the
                // request.
                try
                {
                    _loggerLastUserActionsService.AddRequest($"Request: {request.GetResource()}",
                        new
                        {
                            RequestId = request.GetRequestId(),
                            RequestParameters = request.GetRequestParameters()
                        });
                }
                catch (Exception e)
                {
                    _loggerService
                        .CreateEvent($"Error when adding last user action")
                        .AddException(e)
                        .LogInfo();
                }

                // The progress message is keyed by the request id so that the after callback hides
                // exactly this request's indicator. This matters when several requests overlap.
                _progressMessageService.ShowProgressMessage(null, progressId: request.GetRequestId());

                // All the work above is synchronous, so an already-completed task is returned.
                return Task.CompletedTask;
            }
            ,
            afterRequestCallback: (request, result) =>
            {
                // Hidden before anything else in this callback. Later steps, including the
                // unguarded notification block, therefore cannot leave the indicator on screen.
                _progressMessageService.HideProgressMessage(request.GetRequestId());

                try
                {
                    _loggerLastUserActionsService.AddRequest($"Response: {request.GetResource()}",
                        new
                        {
                            RequestId = request.GetRequestId(),
                            Result = result
                        });
                }
                catch (Exception e)
                {
                    _loggerService
                        .CreateEvent($"Error when adding last user action")
                        .AddException(e)
                        .LogInfo();
                }

                // Failure details are attached through a LoggerContextScope that the using
                // disposes at the end of the try. They apply only to the warning below. The event
                // text is the class name followed by the error type, and the client exception is
                // added only when one exists.
                if (result is not null && result.Success == false)
                {
                    try
                    {
                        using var loggerContextScope = new LoggerContextScope();
                        loggerContextScope.SetProperty(new LoggerContextProperty("ResultErrorMessage",
                            result.ErrorMessage, true));
                        loggerContextScope.SetProperty(new LoggerContextProperty("ResultStatusCode",
                            result.StatusCode, true));
                        loggerContextScope.SetProperty(new LoggerContextProperty("ResultErrorDataDictionary",
                            result.ErrorDataDictionary, true));

                        if (result.ClientErrorException is not null)
                        {
                            _loggerService.CreateEvent($"{nameof(HttpApiClientFactory)} {result.ErrorType}")
                                .AddException(result.ClientErrorException)
                                .LogWarning();
                        }
                        else
                        {
                            _loggerService.CreateEvent($"{nameof(HttpApiClientFactory)} {result.ErrorType}")
                                .LogWarning();
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // The user is notified only for failures the client has not already marked as
                // handled. A Connection error shows the network message and a Conversion error
                // shows nothing. Any other error is decided by status code: 422 stays silent, 401
                // and 403 show the authorization message, and anything else, such as 500, shows
                // the unknown-error message.
                if (result is not null && result.Success == false &&
                    result.ClientIsErrorHandled == false)
                {
                    if (result.ClientErrorType == ErrorType.Connection)
                    {
                        _notificationService.NotifyLong(_localizationService.GetString("global_network_error"));
                    }
                    else if (result.ClientErrorType != ErrorType.Conversion)
                    {
                        switch (result.StatusCode)
                        {
                            case HttpStatusCode.UnprocessableEntity:
                                break;
                            case HttpStatusCode.Unauthorized:
                            case HttpStatusCode.Forbidden:
                                _notificationService.NotifyLong(_localizationService.GetString(
                                    "global_authorization_error"));
                                break;
                            default:
                                _notificationService.NotifyLong(_localizationService.GetString("global_unknown_error"));
                                break;
                        }
                    }
                }

                // Timing and the slow-request warning are best effort; any exception here,
                // including a runtime binder failure from the dynamic access, is swallowed.
                try
                {
                    DateTime executionEnd = _timeService.GetCurrentDateTime();
                    if (requestExecutionStart != null)
                    {
                        TimeSpan executionTimeActual = executionEnd - requestExecutionStart.Value;

                        // The threshold is measured on the client's clock from the before callback
                        // to now. For example, a start of 10:00:00 and an end of 10:00:05 give 5
                        // s, which is over 4, so a warning is logged with ActualExecutionTimeMs
                        // 5000.
                        if (executionTimeActual.TotalSeconds > 4)
                        {
                            double serverExecutionTime = 0;
                            // Accessed dynamically because ResponseData is not available on the
                            // static result type here. The server duration stays 0 when any part
                            // of that chain is null. If the member does not exist, the binder
                            // throws and the catch drops the warning.
                            dynamic dynamicResult = result;
                            if (dynamicResult != null && dynamicResult.ResponseData != null &&
                                dynamicResult.ResponseData.ResponseDurationMilliseconds != null)
                            {
                                serverExecutionTime =
                                    ((double?)dynamicResult.ResponseData.ResponseDurationMilliseconds).Value;
                            }

                            _loggerService
                                .CreateEvent(
                                    $"Request {request.GetResource()}, {request.GetRequestId()} took longer than 4s")
                                .AddProperty("ActualExecutionTimeMs", executionTimeActual.TotalMilliseconds)
                                .AddProperty("ServerExecutionTimeMs", serverExecutionTime)
                                .LogWarning();
                        }
                    }
                }
                catch
                {
                    // ignored
                }

                return Task.CompletedTask;
            }
            ,
            beforeExecutionPolicyCallback: (request) =>
            {
                try
                {
                    _loggerLastUserActionsService.AddRequest($"RequestBeforeExecutionPolicy: {request.GetResource()}",
                        new { RequestId = request.GetRequestId() });
                }
                catch
                {
                    // ignored
                }

                return Task.CompletedTask;
            }
            ,
            afterExecutionPolicyCallback: (request) =>
            {
                try
                {
                    _loggerLastUserActionsService.AddRequest($"RequestAfterExecutionPolicy: {request.GetResource()}",
                        new { RequestId = request.GetRequestId() });
                }
                catch
                {
                    // ignored
                }

                return Task.CompletedTask;
            }
            ,
            beforeInternalClientCallback: (request) =>
            {
                try
                {
                    _loggerLastUserActionsService.AddRequest($"RequestBeforeInternalClient: {request.GetResource()}",
                        new { RequestId = request.GetRequestId() });
                }
                catch
                {
                    // ignored
                }

                return Task.CompletedTask;
            }
            ,
            afterInternalClientCallback: (request) =>
            {
                try
                {
                    _loggerLastUserActionsService.AddRequest($"RequestAfterInternalClient: {request.GetResource()}",
                        new { RequestId = request.GetRequestId() });
                }
                catch
                {
                    // ignored
                }

                return Task.CompletedTask;
            }
            ,
            onErrorCallback: onErrorCallback
            ,
            additionalResultErrorTypeHandler: (ex) =>
            {
                // A native exception that converts to WebException is classed as a Connection
                // error. That class then drives the network-error notification above. Returning
                // null leaves the classification to the underlying factory.
                if (_javaNativeToDotnetExceptionConverter.Convert(ex) is WebException)
                {
                    return ErrorType.Connection;
                }

                return null;
            }
        );
    }
}
