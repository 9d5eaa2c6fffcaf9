/*
 * Quick-action request to finish a pick container named only by its Guid, with no task or group
 * id.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView
{
    public class FinishPickContainerRequest : EasyStorageApiRequest<FinishPickContainerResponse>
    {
        public Guid ContainerId { get; }

        public FinishPickContainerRequest(Guid containerId)
        {
            ContainerId = containerId;
        }
    }
}
