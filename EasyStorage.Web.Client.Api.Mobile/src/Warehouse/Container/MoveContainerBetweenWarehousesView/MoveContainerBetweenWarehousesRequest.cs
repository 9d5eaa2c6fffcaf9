/*
 * Requests that a container be moved to a destination storage, naming both the source and the
 * destination warehouse. All four ids are non-nullable and fixed at construction. The response
 * type has no members, so it carries no data back.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView
{
    public class MoveContainerBetweenWarehousesRequest : EasyStorageApiRequest<MoveContainerBetweenWarehousesResponse>
    {
        public Guid SourceContainerId { get; }
        public Guid DestinationStorageId { get; }
        public Guid SourceWarehouseId { get; }
        public Guid DestinationWarehouseId { get; }

        public MoveContainerBetweenWarehousesRequest(Guid sourceContainerId, Guid destinationStorageId,
            Guid sourceWarehouseId, Guid destinationWarehouseId)
        {
            SourceContainerId = sourceContainerId;
            DestinationStorageId = destinationStorageId;
            SourceWarehouseId = sourceWarehouseId;
            DestinationWarehouseId = destinationWarehouseId;
        }
    }

    public class MoveContainerBetweenWarehousesResponse
    {

    }
}
