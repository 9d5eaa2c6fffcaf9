/*
 * Product details: id, barcode, code, tags as a single string, and a nullable default zone id.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
    public class GetProductForDeliveryResponse
    {
        public Guid Id { get; set; }

        public string Barcode { get; set; }

        public string Code { get; set; }

        public string Tags { get; set; }

        public int? DefaultZoneId { get; set; }
    }
}
