/*
 * Registers an IntegrationConnection under an integration id; removal takes that id plus the
 * JsonRpc connection.
 */
using StreamJsonRpc;

namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

public interface IIntegrationDriverServerClientConnectionsContract
{
    void SetIntegrationDriverClientService(Guid integrationId, IntegrationConnection integrationConnection);
    void RemoveIntegrationDriverClientService(Guid integrationId, JsonRpc connection);
}
