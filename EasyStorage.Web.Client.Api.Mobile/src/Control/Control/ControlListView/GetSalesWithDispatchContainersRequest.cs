/*
 * Asks for one page of sales with dispatch containers. Skip and Take pick the page and Filter
 * narrows the list; for example, skip 20 with take 10 asks for items 21 to 30.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView
{
    public class GetSalesWithDispatchContainersRequest : EasyStorageApiRequest<GetSalesWithDispatchContainersResponse>
    {
        public int Skip { get; }
        public int Take { get; }
        public string Filter { get; }

        public GetSalesWithDispatchContainersRequest(int skip, int take, string filter)
        {
            Skip = skip;
            Take = take;
            Filter = filter;
        }
    }
}
