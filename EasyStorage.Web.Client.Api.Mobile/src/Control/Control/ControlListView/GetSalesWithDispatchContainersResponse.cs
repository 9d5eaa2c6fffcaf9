/*
 * The answer to the sales page request is a list of SaleModel rows. Each row is a flat record of
 * one sale: identity and state, customer and carrier details, dispatch location, progress counters
 * and multi-pick membership. The types only carry data and keep no rules between their fields.
 */
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView
{
    public class GetSalesWithDispatchContainersResponse
    {
        public List<SaleModel> Sales { get; set; }

        /// <summary>
        /// One sale row. Id, OwnerId and OperatorTaskPickGroupId are non-nullable Guids, while
        /// SaleTypeId, ControlProfileId and CarrierId are nullable and can arrive without a value.
        /// </summary>
        public class SaleModel
        {
            public Guid Id { get; set; }
            public DateTime SaleDate { get; set; }
            public string SaleNumber { get; set; }
            public string Reference { get; set; }
            public string SaleReferenceNumber { get; set; }
            public bool IsSaleVerified { get; set; }
            public SaleState SaleStateId { get; set; }
            public Guid? SaleTypeId { get; set; }
            public string SaleSourceName { get; set; }
            public string SaleComment { get; set; }
            public List<string> SaleTags { get; set; }
            public List<SaleAdditionalFieldModel> AdditionalFields { get; set; }
            public Guid OwnerId { get; set; }
            public Guid? ControlProfileId { get; set; }
            public bool AllowDispatchWithMissingProducts { get; set; }
            public double SaleProductsWeight { get; set; }

            public string InvoiceCustomerReference { get; set; }
            public string InvoiceCustomerName { get; set; }
            public string InvoiceCustomerPhoneNumber { get; set; }
            public string ShippingCustomerName { get; set; }
            public string ShippingCustomerPhoneNumber { get; set; }
            public string ShippingCustomerCountryName { get; set; }

            public Guid? CarrierId { get; set; }
            public string CarrierName { get; set; }
            public string CarrierIcon { get; set; }
            public string CarrierServiceTypeName { get; set; }
            public bool CarrierRequireServiceTypeChange { get; set; }

            public string DispatchLocationBarcode { get; set; }
            public bool DispatchedContainerBarcodeMatchFilter { get; set; }

            /// <summary>
            /// Progress counters are plain ints with no bounds kept here. The counters named
            /// InMultiPick are separate from the per-sale ones, so any comparison, such as 3
            /// controlled of 5 ordered, is made by the code that reads them.
            /// </summary>
            public int ProductsOrderedCount { get; set; }
            public int ProductsControlledCount { get; set; }
            public int ProductsMovedToDispatchZoneCount { get; set; }
            public int ProductsOrderedInMultiPickCount { get; set; }
            public int ProductsControlledInMultiPickCount { get; set; }
            public bool ContainsProductsNotSpecifiedInSale { get; set; }

            /// <summary>
            /// Multi-pick data: MultiPickId, MultiPickTypeId and MultiPickCreateDate are nullable,
            /// and AllSalesIdsInMultPickGroupList holds the ids of the sales in the group.
            /// </summary>
            public bool IsInMultiPickGroup { get; set; }
            public List<Guid> AllSalesIdsInMultPickGroupList { get; set; }
            public Guid? MultiPickId { get; set; }
            public MultiPickType? MultiPickTypeId { get; set; }
            public DateTime? MultiPickCreateDate { get; set; }
            public string MultiPickGroupName { get; set; }
            public Guid OperatorTaskPickGroupId { get; set; }
            public bool DoNotAllowControlOnMultipleControlZones { get; set; }
        }
    }
}
