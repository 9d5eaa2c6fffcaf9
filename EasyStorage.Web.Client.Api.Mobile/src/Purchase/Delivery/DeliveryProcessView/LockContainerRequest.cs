/*
 * Request to lock a container by Guid with a free-text comment, while its unlock counterpart takes
 * no comment.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class LockContainerRequest : EasyStorageApiRequest<LockContainerResponse>
    {
        public Guid ContainerId { get; }

        public string Comment { get; }
        
        public LockContainerRequest(Guid containerId, string comment)
        {
            ContainerId = containerId;
            Comment = comment;
        }
    }
}
