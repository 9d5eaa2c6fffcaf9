/*
 * Looks up a location group by barcode prefix. The response returns the group's integer id
 * together with a barcode prefix.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageInputControlView
{
    public class GetLocationGroupRequest : EasyStorageApiRequest<GetLocationGroupResponse>
    {
        public string BarcodePrefix { get; }

        public GetLocationGroupRequest(string barcodePrefix)
        {
            BarcodePrefix = barcodePrefix;
        }
    }

    public class GetLocationGroupResponse
    {
        public int Id { get; set; }
        public string BarcodePrefix { get; set; }
    }
}
