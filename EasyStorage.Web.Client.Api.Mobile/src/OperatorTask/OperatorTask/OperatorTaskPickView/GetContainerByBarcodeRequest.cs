/*
 * Request carrying one barcode string, fixed at construction, to look up a container whose Id and
 * Barcode come back.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetContainerByBarcodeRequest: EasyStorageApiRequest<GetContainerByBarcodeResponse>
    {
        public string Barcode { get; }

        public GetContainerByBarcodeRequest(string barcode)
        {
            Barcode = barcode;
        }
    }
}
