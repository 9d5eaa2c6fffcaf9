// Part of the stand-in web server: the mobile app's notification hub (SignalR, /mobile-notification-hub).
// It takes the ClientInformationMessage an app sends when it connects and passes the group notifications an
// app sends on to the other apps; MobileApi sends those of the requests that change a task group.
using EasyStorage.Common.Infrastructure.SignalR;
using Microsoft.AspNetCore.SignalR;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;

namespace EasyStorage.Server;

public class MobileNotificationHub(ILogger<MobileNotificationHub> logger) : Hub
{
    public void ClientInformationMessage(ClientInformationMessage message) =>
        logger.LogInformation("App {Version} of tenant {Tenant} connected to {Url}", message.Version?.InformationalVersion, message.TenantId, message.ConnectToUrl);

    public Task GroupStartedNotification(GroupStartedNotification notification) => Clients.Others.SendAsync(nameof(GroupStartedNotification), notification);

    public Task GroupLeftNotification(GroupLeftNotification notification) => Clients.Others.SendAsync(nameof(GroupLeftNotification), notification);

    public Task GroupAssignmentChangedNotification(GroupAssignmentChangedNotification notification) => Clients.Others.SendAsync(nameof(GroupAssignmentChangedNotification), notification);
}
