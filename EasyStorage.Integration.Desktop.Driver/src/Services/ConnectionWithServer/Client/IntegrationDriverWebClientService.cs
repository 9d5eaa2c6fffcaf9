/*
 * Connects the driver to the WebClient endpoint over a JSON-RPC stream, the same way the WebAdmin
 * service does but with WebAppWebSocketUrl. Start logs, subscribes to the RPC client's connect and
 * disconnect events, and awaits EstablishConnectionAsync. A connect only writes a log line; a
 * disconnect logs and then awaits UpdateToNewVersionService.UpdateIfNeeded.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Services.Update;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer.Client;

public class IntegrationDriverWebClientService
{
    private readonly GlobalState _globalState;
    private readonly IntegrationDriverWebClientRpcClientService _integrationDriverWebClientRpcClient;
    private readonly ILoggerService<IntegrationDriverWebClientService> _loggerService;
    private readonly UpdateToNewVersionService _updateToNewVersionService;

    public IntegrationDriverWebClientService(GlobalState globalState,
                                             IntegrationDriverWebClientRpcClientService integrationDriverWebeClientRpcClient,
                                             ILoggerService<IntegrationDriverWebClientService> loggerService,
                                             UpdateToNewVersionService updateToNewVersionService)
    {
        _globalState = globalState;
        _integrationDriverWebClientRpcClient = integrationDriverWebeClientRpcClient;
        _loggerService = loggerService;
        _updateToNewVersionService = updateToNewVersionService;
    }

    public async Task Start()
    {
        _loggerService.CreateEvent(FormattableStringFactory.Create("Configuring connection to WebClient over stream jsonrpc...")).LogInfo();

        // Subscribing first lets events raised while EstablishConnectionAsync runs reach these
        // handlers; calling Start again would subscribe the same handlers a second time.
        _integrationDriverWebClientRpcClient.OnDisconnected += OnDisconnected;
        _integrationDriverWebClientRpcClient.OnConnected += OnReconnected;

        // The URL comes from GlobalState configuration as it stands when Start is called.
        await _integrationDriverWebClientRpcClient.EstablishConnectionAsync(_globalState.IntegrationsConfiguration.WebAppWebSocketUrl);
    }

    /// <summary>
    /// Bound to the client's OnConnected event; it only logs.
    /// </summary>
    private async Task OnReconnected()
    {
        _loggerService.CreateEvent(FormattableStringFactory.Create("WebClient reconnected")).LogInfo();
        await Task.CompletedTask;
    }

    /// <summary>
    /// Its task completes only once UpdateIfNeeded has finished, and any exception from the update
    /// check surfaces through this handler's task.
    /// </summary>
    private async Task OnDisconnected()
    {
        _loggerService.CreateEvent(FormattableStringFactory.Create("WebClient disconnected")).LogInfo();
        await _updateToNewVersionService.UpdateIfNeeded();
        await Task.CompletedTask;
    }
}
