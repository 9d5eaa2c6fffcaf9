/*
 * Asks for the products of one dispatch package by its id; the answer is a
 * GetAllDispatchPackageProductsResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetAllDispatchPackageProductsRequest : EasyStorageApiRequest<GetAllDispatchPackageProductsResponse>
    {
        public Guid DispatchPackageId { get; }

        public GetAllDispatchPackageProductsRequest(Guid dispatchPackageId)
        {
            DispatchPackageId = dispatchPackageId;
        }
    }
}
