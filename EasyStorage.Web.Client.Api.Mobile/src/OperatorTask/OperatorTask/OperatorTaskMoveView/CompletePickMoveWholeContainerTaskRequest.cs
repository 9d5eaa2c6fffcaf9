/*
 * Request to complete a whole-container move task. It carries the task and group ids, the source
 * and destination storages, and the product with its measurement unit id and quantity. All seven
 * values are set once in the constructor and are read-only afterwards.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView
{
    public class CompletePickMoveWholeContainerTaskRequest : EasyStorageApiRequest<CompletePickMoveWholeContainerTaskResponse>
    {
        public Guid OperatorTaskId { get; }
        
        public Guid OperatorTaskGroupId { get; }

        public Guid SourceStorageId { get; }

        public Guid DestinationStorageId { get; }

        public Guid ProductId { get; }

        public int ProductMeasurementUnitId { get; }

        /// <summary>
        /// A plain int with no range check here, so zero or negative values pass through unchanged.
        /// </summary>
        public int Quantity { get; }

        public CompletePickMoveWholeContainerTaskRequest(Guid operatorTaskId, Guid operatorTaskGroupId, Guid sourceStorageId, 
            Guid destinationStorageId, Guid productId, int productMeasurementUnitId, int quantity)
        {
            OperatorTaskId = operatorTaskId;
            OperatorTaskGroupId = operatorTaskGroupId;
            SourceStorageId = sourceStorageId;
            DestinationStorageId = destinationStorageId;
            ProductId = productId;
            ProductMeasurementUnitId = productMeasurementUnitId;
            Quantity = quantity;
        }
    }
}
