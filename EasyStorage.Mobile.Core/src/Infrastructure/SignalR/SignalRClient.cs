/*
 * Keeps one SignalR hub connection and bridges it to the MvvmCross messenger in both directions.
 * Initialize builds and starts the connection, sends client information (app version, tenant id,
 * base URL) and registers handlers; the same information is sent again after each automatic
 * reconnect. Hub messages of four notification types are republished on the messenger as
 * SignalRReceivedMessage<T>, and SignalRSendMessage<T> messages of three types are forwarded to
 * the hub under the type's name. Failures are logged as warnings rather than thrown. DisposeAsync
 * closes the connection and releases the three messenger subscriptions.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR;
using MvvmCross.Plugin.Messenger;
using System;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using Microsoft.AspNetCore.SignalR.Client;

namespace EasyStorage.Mobile.Core.Infrastructure.SignalR;

public class SignalRClient : IAsyncDisposable
{
    private readonly ILoggerService<SignalRClient> _loggerService;
    private readonly IMvxMessenger _messenger;
    private readonly AppVersionService _appVersionService;
    private readonly IGlobalStateService _globalStateService;
    private readonly string _url;
    private readonly string _hubName;
    /// <summary>
    /// Assigned in Initialize and null before it, which DisposeAsync checks.
    /// </summary>
    private HubConnection _connection;
    /// <summary>
    /// These three tokens come from RegisterHandlers and are held so DisposeAsync can release the
    /// matching messenger subscriptions.
    /// </summary>
    private IDisposable _groupStartedSubscription;
    private IDisposable _groupAssignmentChangedSubscription;
    private IDisposable _groupLeftSubscription;

    public SignalRClient(ILoggerService<SignalRClient> loggerService, IMvxMessenger messenger, AppVersionService appVersionService,
        IGlobalStateService globalStateService, string url, string hubName)
    {
        _loggerService = loggerService;
        _messenger = messenger;
        _appVersionService = appVersionService;
        _globalStateService = globalStateService;
        _url = url;
        _hubName = hubName;
    }

    /// <summary>
    /// Returns true once the connection starts and the first client-information send succeeds; an
    /// exception from building, starting or that send is logged and gives false, with _connection
    /// left set for DisposeAsync. RegisterHandlers catches its own exceptions, so it cannot turn
    /// the result into false.
    /// </summary>
    public async Task<bool> Initialize()
    {
        try
        {
            // The hub address is the base URL and hub name joined by one slash, and the retry
            // policy keeps reconnecting every ten seconds.
            _connection = new HubConnectionBuilder().WithUrl(_url + "/" + _hubName).WithAutomaticReconnect(new SignalRRetryPolicy()).Build();
            await _connection.StartAsync();

            // Attached after the first start, so it covers later reconnects only; the first send
            // below covers the initial connection.
            _connection.Reconnected += async _ =>
            {
                await SendClientInformation();
            };

            await SendClientInformation();

            // Handlers are set up only after the first send succeeds, so a failed send leaves no
            // messenger subscriptions behind.
            RegisterHandlers();
            return true;
        }
        catch (Exception ex)
        {
            _loggerService.CreateEvent($"{nameof(SignalRClient)}")
                .AddException(ex)
                .LogWarning();
            return false;
        }
    }

    private async Task SendClientInformation()
    {
        // The hub method name is the message class name. ServerSideTenant.Id is read from global
        // state on every call, so the tenant must be set before Initialize and before any
        // reconnect.
        await _connection.InvokeAsync(nameof(ClientInformationMessage), new ClientInformationMessage
        {
            Version = _appVersionService.GetVersion(),
            TenantId = _globalStateService.ServerSideTenant.Id,
            ConnectToUrl = _url
        });
    }

    /// <summary>
    /// RefreshTenantSettingsNotification is only received, while the other three types are both
    /// received and sent. An exception here is logged and not rethrown.
    /// </summary>
    private void RegisterHandlers()
    {
        try
        {
            ConfigureListener<MobileNotificationHubConfiguration.GroupStartedNotification>();
            ConfigureListener<MobileNotificationHubConfiguration.GroupAssignmentChangedNotification>();
            ConfigureListener<MobileNotificationHubConfiguration.GroupLeftNotification>();
            ConfigureListener<MobileNotificationHubConfiguration.RefreshTenantSettingsNotification>();

            _groupStartedSubscription = ConfigureSender<MobileNotificationHubConfiguration.GroupStartedNotification>();
            _groupAssignmentChangedSubscription = ConfigureSender<MobileNotificationHubConfiguration.GroupAssignmentChangedNotification>();
            _groupLeftSubscription = ConfigureSender<MobileNotificationHubConfiguration.GroupLeftNotification>();
        }
        catch (Exception ex)
        {
            _loggerService.CreateEvent($"{nameof(SignalRClient)}")
                .AddException(ex)
                .LogWarning();
        }
    }

    private void ConfigureListener<T>()
    {
        // The type name doubles as the hub method name, so server and client must use the same
        // class names for messages to match.
        _connection.On<T>(typeof(T).Name, m =>
        {
            _messenger.Publish(new SignalRReceivedMessage<T>(this, m));
        });
    }

    private MvxSubscriptionToken ConfigureSender<T>()
    {
        // The returned token is stored by RegisterHandlers; MvvmCross subscriptions are weakly
        // held by default and end once their token is collected.
        return _messenger.Subscribe<SignalRSendMessage<T>>(m =>
        {
            // The send runs on the thread pool so the publisher does not wait for the hub;
            // InvokeAsync errors are logged inside, and LogExceptionIfAny covers anything that
            // escapes the task.
            Task.Run(async () =>
            {
                try
                {
                    await _connection.InvokeAsync(typeof(T).Name, m.Param);
                }
                catch (Exception ex)
                {
                    _loggerService.CreateEvent($"{nameof(SignalRClient)}")
                        .AddException(ex)
                        .LogWarning();
                }
            }).LogExceptionIfAny(ServiceLocator.ServiceLocator.LoggerServiceFactory);
        });
    }

    /// <summary>
    /// Also works after a failed Initialize: a null connection is skipped, and tokens that were
    /// never set are null and skipped.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (_connection is not null)
        {
            await _connection.DisposeAsync();
        }

        _groupLeftSubscription?.DisposeIfNotNull();
        _groupStartedSubscription?.DisposeIfNotNull();
        _groupAssignmentChangedSubscription?.DisposeIfNotNull();
    }
}
