/*
 * Builds a request for a carrier's service types, with the matching response type as its base
 * type's argument. The carrier id may be null, and the constructor stores it as given.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeRequest : EasyStorageApiRequest<GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeResponse>
    {
        public Guid? CarrierId { get; }

        public GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeRequest(Guid? carrierId)
        {
            CarrierId = carrierId;
        }
    }
}
