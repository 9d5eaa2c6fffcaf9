/*
 * Carries the ids of the tasks to assign; the list is stored by reference and is null if null is
 * passed.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class AssignTasksToUserRequest : EasyStorageApiRequest<AssignTasksToUserResponse>
    {
        public List<Guid> TaskIds { get; }

        public AssignTasksToUserRequest(List<Guid> taskIds)
        {
            TaskIds = taskIds;
        }
    }
}
