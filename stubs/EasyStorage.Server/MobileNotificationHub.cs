// Part of the stand-in web server: the mobile app's notification hub (SignalR, /mobile-notification-hub).
// It takes the ClientInformationMessage an app sends when it connects; an app that opens or leaves a task
// group says so, and the other apps hear the group's users (those who have it open and those assigned) in a
// GroupAssignmentChangedNotification, which an app also passes on; MobileApi sends those of the requests
// that change a task group.
using EasyStorage.Common.Infrastructure.SignalR;
using Microsoft.AspNetCore.SignalR;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;

namespace EasyStorage.Server;

public class MobileNotificationHub(ILogger<MobileNotificationHub> logger, MobileData data) : Hub
{
    public void ClientInformationMessage(ClientInformationMessage message) =>
        logger.LogInformation("App {Version} of tenant {Tenant} connected to {Url}", message.Version?.InformationalVersion, message.TenantId, message.ConnectToUrl);

    public Task GroupStartedNotification(GroupStartedNotification notification) => GroupUsersChanged(notification.OperatorTaskGroupId, users => users.Add(notification.User.Id));

    public Task GroupLeftNotification(GroupLeftNotification notification) => GroupUsersChanged(notification.OperatorTaskGroupId, users => users.Remove(notification.User.Id));

    public Task GroupAssignmentChangedNotification(GroupAssignmentChangedNotification notification) => Clients.Others.SendAsync(nameof(GroupAssignmentChangedNotification), notification);

    private Task GroupUsersChanged(Guid groupId, Action<List<Guid>> change)
    {
        GroupAssignmentChangedNotification notification;
        lock (data)
        {
            var group = data.TaskGroups.First(g => g.Id == groupId);
            change(group.OpenedByUserIds);
            notification = new GroupAssignmentChangedNotification { OperatorTaskGroupId = groupId, AssignedToUsers = data.UsersOf(group) };
        }

        return Clients.Others.SendAsync(nameof(GroupAssignmentChangedNotification), notification);
    }
}
