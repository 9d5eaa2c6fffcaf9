/*
 * Carries task and user ids as settable properties rather than constructor arguments; its reply
 * type is StartTaskResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    public class StartTaskRequest : EasyStorageApiRequest<StartTaskResponse>
    {
        public Guid OperatorTaskId { get; set; }
        public Guid UserId { get; set; }
    }
}
