/*
 * Asks the mobile API for a container's id by barcode; the answer is a GetContainerIdResponse
 * whose id may be null.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView
{
    public class GetContainerIdRequest : EasyStorageApiRequest<GetContainerIdResponse>
    {
        public string Barcode { get; }

        public GetContainerIdRequest(string barcode)
        {
            Barcode = barcode;
        }
    }
}
