/*
 * Reply listing deliveries with their numbers, optional date, comment, state, optional destination
 * zone and owner, each holding the purchases it covers with purchase numbers and supplier name.
 */
using EasyStorage.Common.Modules.Purchase.Delivery;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView
{
    public class GetDeliveriesResponse
    {
        public List<DeliveryModel> Deliveries { get; set; }

        public class DeliveryModel
        {
            public Guid Id { get; set; }

            public string DeliveryNumber { get; set; }

            public string ReferenceNumber { get; set; }

            /// <summary>
            /// Nullable, as is DestinationZoneId, so a delivery may lack either value.
            /// </summary>
            public DateTime? DeliveryDate { get; set; }

            public string Comment { get; set; }

            public DeliveryState DeliveryStateId { get; set; }

            public int? DestinationZoneId { get; set; }
            
            public Guid WarehouseOwnerId { get; set; }

            /// <summary>
            /// Nested two levels deep; like Deliveries, it is null until assigned.
            /// </summary>
            public List<DeliveryPurchaseModel> DeliveryPurchases { get; set; }
            
            public class DeliveryPurchaseModel
            {
                public string PurchaseNumber { get; set; }

                public string PurchaseReferenceNumber { get; set; }
                 
                public string SupplierName { get; set; }
            }
        }
    }
}
