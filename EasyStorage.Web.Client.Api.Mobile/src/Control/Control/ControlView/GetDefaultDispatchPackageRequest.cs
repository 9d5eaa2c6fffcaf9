/*
 * Builds a request whose properties are fixed at construction, with
 * GetDefaultDispatchPackageResponse as its base type's argument. It takes an optional sale id and
 * an optional multi-pick id, and the constructor checks neither.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetDefaultDispatchPackageRequest : EasyStorageApiRequest<GetDefaultDispatchPackageResponse>
    {
        public Guid? SaleId { get; }
        public Guid? MultiPickId { get; }

        public GetDefaultDispatchPackageRequest(Guid? saleId, Guid? multiPickId)
        {
            SaleId = saleId;
            MultiPickId = multiPickId;
        }
    }
}
