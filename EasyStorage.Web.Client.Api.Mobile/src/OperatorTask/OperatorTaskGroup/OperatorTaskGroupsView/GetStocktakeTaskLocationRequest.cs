/*
 * Holds a single IdOrBarcode string, set in the constructor, so an id form travels as text rather
 * than as a Guid; its reply gives the location id, barcode and warehouse name.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    public class GetStocktakeTaskLocationRequest : EasyStorageApiRequest<GetStocktakeTaskLocationResponse>
    {
        public string IdOrBarcode { get; }
        public GetStocktakeTaskLocationRequest(string idOrBarcode)
        {
            IdOrBarcode = idOrBarcode;
        }
    }
}
