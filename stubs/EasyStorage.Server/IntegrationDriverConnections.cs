// Part of the stand-in web server: the drivers connected on one WebSocket route, per integration.
using System.Collections.Concurrent;
using EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;
using StreamJsonRpc;

namespace EasyStorage.Server;

public class IntegrationDriverConnections : IIntegrationDriverServerClientConnectionsContract
{
    private readonly ConcurrentDictionary<Guid, IntegrationConnection> _connections = new();

    public IntegrationConnection? Get(Guid integrationId) => _connections.GetValueOrDefault(integrationId);

    public void SetIntegrationDriverClientService(Guid integrationId, IntegrationConnection integrationConnection)
    {
        _connections[integrationId] = integrationConnection;
    }

    public void RemoveIntegrationDriverClientService(Guid integrationId, JsonRpc connection)
    {
        if (_connections.TryGetValue(integrationId, out var current) && current.Connection == connection)
        {
            _connections.TryRemove(integrationId, out _);
        }
    }
}
