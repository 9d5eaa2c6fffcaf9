/*
 * Immutable request to skip one task for one user, with a numeric skip reason, a free-text comment
 * and two flags about the task's place in its group, paired with SkipTaskResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView
{
    public class SkipTaskRequest : EasyStorageApiRequest<SkipTaskResponse>
    {
        public Guid UserId { get; }

        public Guid TaskId { get; }

        /// <summary>
        /// The caller supplies both flags: this one is scoped to the user's pick tasks in the
        /// group, and the next one covers the whole group.
        /// </summary>
        public bool IsLastPickTaskFromGroupForUser { get; }

        public bool IsLastTaskFromGroup { get; }

        public int SkipReasonId { get; }

        public string Comment { get; }

        public SkipTaskRequest(Guid userId, Guid taskId, bool isLastPickTaskFromGroupForUser, bool isLastTaskFromGroup, int skipReasonId, string comment)
        {
            UserId = userId;
            TaskId = taskId;
            IsLastPickTaskFromGroupForUser = isLastPickTaskFromGroupForUser;
            IsLastTaskFromGroup = isLastTaskFromGroup;
            SkipReasonId = skipReasonId;
            Comment = comment;
        }
    }
}
