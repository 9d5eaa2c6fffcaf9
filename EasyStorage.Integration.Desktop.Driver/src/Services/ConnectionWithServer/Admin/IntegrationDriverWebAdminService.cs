/*
 * Connects the driver to the WebAdmin endpoint over a JSON-RPC stream and reacts to that
 * connection's lifecycle. Start logs, attaches handlers to the RPC client's connect and disconnect
 * events, then awaits EstablishConnectionAsync with the admin URL taken from the shared
 * GlobalState configuration. A connect only logs; a disconnect logs and then runs the update check
 * in UpdateToNewVersionService.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Services.Update;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer.Admin;

public class IntegrationDriverWebAdminService
{
    private readonly GlobalState _globalState;
    private readonly IntegrationDriverWebAdminRpcClientService _integrationDriverWebAdminRpcClient;
    private readonly ILoggerService<IntegrationDriverWebAdminService> _loggerService;
    private readonly UpdateToNewVersionService _updateToNewVersionService;

    public IntegrationDriverWebAdminService(GlobalState globalState,
                                            IntegrationDriverWebAdminRpcClientService integrationDriverWebAdminRpcClient,
                                            ILoggerService<IntegrationDriverWebAdminService> loggerService,
                                            UpdateToNewVersionService updateToNewVersionService)
    {
        _globalState = globalState;
        _integrationDriverWebAdminRpcClient = integrationDriverWebAdminRpcClient;
        _loggerService = loggerService;
        _updateToNewVersionService = updateToNewVersionService;
    }

    public async Task Start()
    {
        _loggerService.CreateEvent(FormattableStringFactory.Create("Configuring connection to WebAdmin over stream jsonrpc...")).LogInfo();

        // Handlers are attached before connecting, so events raised during
        // EstablishConnectionAsync already reach them; each further Start call would attach them
        // again and run them once more per event.
        _integrationDriverWebAdminRpcClient.OnDisconnected += OnDisconnected;
        _integrationDriverWebAdminRpcClient.OnConnected += OnReconnected;

        // AdminAppWebSocketUrl is read from GlobalState at the moment Start runs.
        await _integrationDriverWebAdminRpcClient.EstablishConnectionAsync(_globalState.IntegrationsConfiguration.AdminAppWebSocketUrl);
    }

    private Task OnReconnected()
    {
        _loggerService.CreateEvent(FormattableStringFactory.Create("WebAdmin reconnected")).LogInfo();
        return Task.CompletedTask;
    }

    /// <summary>
    /// The returned task finishes only after UpdateIfNeeded completes, so whoever awaits this
    /// handler also waits for the update check and receives any exception from it.
    /// </summary>
    private async Task OnDisconnected()
    {
        _loggerService.CreateEvent(FormattableStringFactory.Create("WebAdmin disconnected")).LogInfo();
        await _updateToNewVersionService.UpdateIfNeeded();
        await Task.CompletedTask;
    }
}
