/*
 * Reply listing, per storage barcode, the integer quantity received; the list is null unless
 * assigned.
 */
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class GetReceivedProductStoragesResponse
    {
        public List<ProductWithStorage> ProductStorages { get; set; }

        public class ProductWithStorage
        {
            public string StorageBarcode { get; set; }

            public int QuantityReceived { get; set; }
        }
    }
}
