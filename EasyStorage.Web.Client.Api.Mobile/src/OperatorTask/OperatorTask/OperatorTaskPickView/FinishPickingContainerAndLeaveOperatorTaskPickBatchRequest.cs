/*
 * Request to finish picking into a container and leave the pick task in one call. It names the
 * task, its group, the container and an optional source zone, all fixed by the constructor.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class FinishPickingContainerAndLeaveOperatorTaskPickBatchRequest : EasyStorageApiRequest<FinishPickingContainerAndLeaveOperatorTaskPickBatchResponse>
    {
        public Guid OperatorTaskId { get; }
        
        public Guid OperatorTaskGroupId { get; }

        public Guid ContainerId { get; }

        /// <summary>
        /// Nullable, so the caller may omit the zone; FinishPickingContainerRequest carries the
        /// same optional field.
        /// </summary>
        public int? SourceZoneId { get; }

        public FinishPickingContainerAndLeaveOperatorTaskPickBatchRequest(Guid operatorTaskId, Guid operatorTaskGroupId, Guid containerId, int? sourceZoneId)
        {
            OperatorTaskId = operatorTaskId;
            OperatorTaskGroupId = operatorTaskGroupId;
            ContainerId = containerId;
            SourceZoneId = sourceZoneId;
        }
    }
}
