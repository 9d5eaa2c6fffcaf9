/*
 * Keeps one JSON-RPC connection over a WebSocket to a server URL. The local client contract is
 * served to the server, and subclasses get a typed proxy of T. EstablishConnectionAsync retries
 * every five seconds until it connects or the graceful exit cancels. When the connection drops,
 * the Disconnected handler logs, runs OnDisconnected, waits and reconnects to the stored URL.
 * OnConnected runs after every successful connect, reconnects included.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;
using EasyStorage.Integration.Desktop.Driver.Services.GracefulExit;
using Newtonsoft.Json;
using StreamJsonRpc;
using System;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Driver.Services.ConnectionWithServer;

public abstract class IntegrationDriverRpcClientServiceBase<T> where T : class
{
    /// <summary>
    /// Milliseconds to wait between failed attempts and before reconnecting after a drop.
    /// </summary>
    private const int FailureDelay = 5000;

    private readonly ILoggerServiceBase _loggerService;
    private readonly IIntegrationDriverClientContract _integrationDriverClientService;
    private readonly GracefulExitService _gracefulExitService;

    private ClientWebSocket _webSocket;
    private JsonRpc _jsonRpcGreeterClient;
    private string _rpcEndpointUrl;

    /// <summary>
    /// Replaced on each successful connect, so a reference taken earlier still points at the
    /// previous JsonRpc.
    /// </summary>
    protected T IntegrationDriverServerContract { get; private set; }

    protected IntegrationDriverRpcClientServiceBase(ILoggerServiceBase loggerService, IIntegrationDriverClientContract integrationDriverClientService, GracefulExitService gracefulExitService)
    {
        _loggerService = loggerService;
        _integrationDriverClientService = integrationDriverClientService;
        _gracefulExitService = gracefulExitService;
    }

    public Func<Task> OnDisconnected { get; set; }
    public Func<Task> OnConnected { get; set; }

    public async Task EstablishConnectionAsync(string url)
    {
        // A call while the socket is open or connecting is only logged; the old socket is still
        // disposed and replaced below.
        if (_webSocket is not null)
        {
            if (_webSocket.State is WebSocketState.Open or WebSocketState.Connecting)
            {
                _loggerService.CreateEvent(
                    $"EstablishConnectionAsync invoked when ClientWebSocket state: {_webSocket.State}. Endpoint url: {_rpcEndpointUrl}").LogError();
            }
        }

        _webSocket?.Dispose();

        _rpcEndpointUrl = url;
        bool connected = false;

        // Cancellation also ends the loop, leaving no connection and not calling OnConnected.
        while (!connected && !_gracefulExitService.GetCancellationToken().IsCancellationRequested)
        {
            try
            {
                _webSocket = new ClientWebSocket();
                await _webSocket.ConnectAsync(new Uri(url), _gracefulExitService.GetCancellationToken());

                var formatter = new JsonMessageFormatter();
                formatter.JsonSerializer.TypeNameHandling = TypeNameHandling.None;

                // Create a message handler and a JsonRpc instance as usual
                var messageHandler = new WebSocketMessageHandler(_webSocket, formatter);
                // The client contract object is the local RPC target, so the server can call its
                // methods over this connection.
                _jsonRpcGreeterClient = new JsonRpc(messageHandler, _integrationDriverClientService);
                _jsonRpcGreeterClient.Disconnected += JsonRpcGreeterClient_Disconnected;
                _jsonRpcGreeterClient.StartListening();

                IntegrationDriverServerContract = _jsonRpcGreeterClient.Attach<T>();

                connected = true;

                if (OnConnected is not null)
                {
                    await OnConnected();
                }

                return;
            }
            catch (OperationCanceledException)
            {
                // Cancellation of the token passed to ConnectAsync ends the retries at once
                // instead of waiting.
                _loggerService.CreateEvent($"Cancelled connection to url: {url}").LogInfo();
                return;
            }
            catch (Exception ex)
            {
                _loggerService.CreateEvent($"Error while establishing connection to url: {url}").AddException(ex).LogError();
                _webSocket?.Dispose();
                // This delay takes no token, so a shutdown during the wait is only seen at the
                // next loop check.
                await Task.Delay(FailureDelay);
            }
        }
    }

    private void JsonRpcGreeterClient_Disconnected(object sender, JsonRpcDisconnectedEventArgs e)
    {
        // "async void" is not desirable; it has proper exception handling to avoid exiting the process, but we don't have any catch here!
        Task.Run(async () =>
        {
            _loggerService.CreateEvent($"Server disconnected. Url: {_rpcEndpointUrl}. Reason: {e.Reason}").AddException(e.Exception).LogError();

            if (OnDisconnected is not null)
            {
                await OnDisconnected();
            }

            await Task.Delay(FailureDelay);
            // Reconnects to the dropped connection's URL, which replaces the socket, the JsonRpc
            // and the proxy.
            await EstablishConnectionAsync(_rpcEndpointUrl);

            return;
        }).ConfigureAwait(false).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Either field may still be null before the first connect, hence the null-conditional calls.
    /// </summary>
    public void Dispose()
    {
        _webSocket?.Dispose();
        _jsonRpcGreeterClient?.Dispose();
    }
}
