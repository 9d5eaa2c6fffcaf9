/*
 * Request to unlock a container named by Guid, set at construction and paired with an empty reply.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class UnLockContainerRequest : EasyStorageApiRequest<UnLockContainerResponse>
    {
        public Guid ContainerId { get; }

        public UnLockContainerRequest(Guid containerId)
        {
            ContainerId = containerId;
        }
    }
}
