/*
 * Request to finish picking into a container within a task group. Unlike the combined
 * finish-and-leave request, it names no single task, and its source zone id is optional.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class FinishPickingContainerRequest : EasyStorageApiRequest<FinishPickingContainerResponse>
    {
        public Guid OperatorTaskGroupId { get; }

        public Guid ContainerId { get; }

        public int? SourceZoneId { get; }

        public FinishPickingContainerRequest(Guid operatorTaskGroupId, Guid containerId, int? sourceZoneId)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
            ContainerId = containerId;
            SourceZoneId = sourceZoneId;
        }
    }
}
