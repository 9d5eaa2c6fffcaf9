/*
 * Data carrying a tenant id, an app version model and a URL string.
 */
using EasyStorage.Common.Infrastructure.AppVersion;

namespace EasyStorage.Common.Infrastructure.SignalR;

public class ClientInformationMessage
{
    public Guid TenantId { get; set; }

    public AppVersionModel Version { get; set; }

    public string ConnectToUrl { get; set; }
}
