/*
 * Carries an optional sale id and an optional multi-pick id, both set once in the constructor and
 * read-only afterwards. The generic base ties this request to AddDispatchPackageResponse as its
 * reply.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class AddDispatchPackageRequest : EasyStorageApiRequest<AddDispatchPackageResponse>
    {
        public Guid? SaleId { get; }
        public Guid? MultiPickId { get; }
        public AddDispatchPackageRequest(Guid? saleId, Guid? multiPickId)
        {
            SaleId = saleId;
            MultiPickId = multiPickId;
        }
    }
}
