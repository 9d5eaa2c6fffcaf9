/*
 * Bundles a client held as object with its runtime Type, its JsonRpc connection and a
 * ClientDetailsModel.
 */
using StreamJsonRpc;

namespace EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;

public class IntegrationConnection
{
    public object IntegrationClient { get; set; }
    public Type IntegrationClientType { get; set; }
    public JsonRpc Connection { get; set; }
    public ClientDetailsModel ClientDetails { get; set; }
}
