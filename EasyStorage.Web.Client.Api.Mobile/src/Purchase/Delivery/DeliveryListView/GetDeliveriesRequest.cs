/*
 * Paged, filtered request for deliveries; the constructor fixes Skip, Take and Filter, taken in
 * that order.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView
{
    public class GetDeliveriesRequest : EasyStorageApiRequest<GetDeliveriesResponse>
    {
        public int Skip { get; }

        public int Take { get; }

        public string Filter { get; }

        public GetDeliveriesRequest(int skip, int take, string filter)
        {
            Skip = skip;
            Take = take;
            Filter = filter;
        }
    }
}
