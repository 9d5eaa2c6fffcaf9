/*
 * Asks for the dispatch packages related to a sale or to a multi-pick. Both ids are nullable, so
 * either one can be left out.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetAllRelatedDispatchPackagesRequest : EasyStorageApiRequest<GetAllRelatedDispatchPackagesResponse>
    {
        public Guid? SaleId { get; }
        public Guid? MultiPickId { get; }

        public GetAllRelatedDispatchPackagesRequest(Guid? saleId, Guid? multiPickId)
        {
            SaleId = saleId;
            MultiPickId = multiPickId;
        }
    }
}
