/*
 * Groups the hub's message shapes as nested classes inside a static class that has no members of
 * its own. The started, left and assignment-changed messages each name an operator task group and
 * reuse AssignmentUserModel, whose user name may be null. The tenant settings message wraps a
 * GetSharedDataResponse.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;

namespace EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR
{
    /// <summary>
    /// The messages of the mobile notification hub; each travels under its type's name.
    /// </summary>
    public static class MobileNotificationHubConfiguration
    {
        public class AssignmentUserModel
        {
            public Guid Id { get; set; }

            public string? UserName { get; set; }
        }

        public class GroupStartedNotification
        {
            public Guid OperatorTaskGroupId { get; set; }

            public AssignmentUserModel User { get; set; }
        }

        public class GroupLeftNotification
        {
            public Guid OperatorTaskGroupId { get; set; }

            public AssignmentUserModel User { get; set; }
        }

        public class GroupAssignmentChangedNotification
        {
            public Guid OperatorTaskGroupId { get; set; }

            /// <summary>
            /// Starts as an empty list, so a message built without assignees holds zero users
            /// instead of null.
            /// </summary>
            public List<AssignmentUserModel> AssignedToUsers { get; set; } = new List<AssignmentUserModel>();
        }

        public class RefreshTenantSettingsNotification
        {
            public GetSharedDataResponse SharedData { get; set; }
        }
    }
}
