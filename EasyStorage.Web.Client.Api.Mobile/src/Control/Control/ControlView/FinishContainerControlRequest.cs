/*
 * Finishes control of one container of a sale, with an optional zone id. The answer,
 * FinishContainerControlResponse, declares no members.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class FinishContainerControlRequest : EasyStorageApiRequest<FinishContainerControlResponse>
    {
        public Guid SaleId { get; }
        public Guid ContainerId { get; }
        public int? ZoneId { get; }

        public FinishContainerControlRequest(Guid saleId, Guid containerId, int? zoneId)
        {
            SaleId = saleId;
            ContainerId = containerId;
            ZoneId = zoneId;
        }
    }
}
