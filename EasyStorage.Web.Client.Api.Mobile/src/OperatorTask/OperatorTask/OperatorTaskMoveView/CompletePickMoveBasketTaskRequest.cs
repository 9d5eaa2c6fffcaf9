/*
 * Request to complete a pick-move basket task. It names the task, its group, and the source and
 * destination storages. It also lists extra tasks to move along with it, each with its own source
 * storage. All values are fixed by the constructor.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class CompletePickMoveBasketTaskRequest : EasyStorageApiRequest<CompletePickMoveBasketTaskResponse>
    {
        public Guid OperatorTaskId { get; }

        public Guid OperatorTaskGroupId { get; }

        public Guid SourceStorageId { get; }

        public Guid DestinationStorageId { get; }
        
        /// <summary>
        /// The list reference is stored as given, so a null argument leaves this null, and later
        /// changes the caller makes to the list show through.
        /// </summary>
        public List<AdditionalTaskToMove> AdditionalTasksToMove { get; }

        public CompletePickMoveBasketTaskRequest(Guid operatorTaskId, Guid operatorTaskGroupId, Guid sourceStorageId,
            Guid destinationStorageId, List<AdditionalTaskToMove> additionalTasksToMove)
        {
            OperatorTaskId = operatorTaskId;
            OperatorTaskGroupId = operatorTaskGroupId;
            SourceStorageId = sourceStorageId;
            DestinationStorageId = destinationStorageId;
            AdditionalTasksToMove = additionalTasksToMove;
        }
    }
}
