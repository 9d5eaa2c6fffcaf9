/*
 * Requests a container move to a destination storage using only the container id and the storage
 * id, with no warehouse ids as in the cross-warehouse request. The empty response carries no data.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerView
{
    public class MoveContainerRequest : EasyStorageApiRequest<MoveContainerResponse>
    {
        public Guid SourceContainerId { get; }
        public Guid DestinationStorageId { get; }

        public MoveContainerRequest(Guid sourceContainerId, Guid destinationStorageId)
        {
            SourceContainerId = sourceContainerId;
            DestinationStorageId = destinationStorageId;
        }
    }

    public class MoveContainerResponse
    {

    }
}
