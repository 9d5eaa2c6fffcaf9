/*
 * Carries a list of sales, each flattened into one SaleModel: its state, comment, tags, additional
 * fields, product weight, multi-pick sequence number, finish flag, control location, invoice and
 * shipping customer details and carrier details. The nested ControlLocationModel pairs a barcode
 * with an optional id. Every member is a plain property with a public getter and setter, and no
 * logic runs here.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetControlMultiPickSalesListResponse
    {
        /// <summary>
        /// No initializer sets this list or the lists inside SaleModel, so each stays null until
        /// assigned.
        /// </summary>
        public List<SaleModel> Sales { get; set; }

        public class SaleModel
        {
            public Guid Id { get; set; }
            public DateTime SaleDate { get; set; }
            public string SaleNumber { get; set; }
            public string Reference { get; set; }
            public string ReferenceNumber { get; set; }
            /// <summary>
            /// Typed as the SaleState enum despite the Id in its name, so it holds an enum member
            /// rather than a number.
            /// </summary>
            public SaleState SaleStateId { get; set; }
            public string SaleSourceName { get; set; }
            public string SaleComment { get; set; }
            public List<string> SaleTags { get; set; }
            public List<SaleAdditionalFieldModel> AdditionalFields { get; set; }
            public Guid? ControlProfileId { get; set; }
            public bool AllowDispatchWithMissingProducts { get; set; }
            /// <summary>
            /// A double, while the dispatch package and container responses in this folder carry
            /// their weights as decimal.
            /// </summary>
            public double SaleProductsWeight { get; set; }
            public int MultiPickSaleSequenceNumber { get; set; }
            public bool IsFinished { get; set; }
            public ControlLocationModel ControlLocation { get; set; }

            public string InvoiceCustomerReference { get; set; }
            public string InvoiceCustomerName { get; set; }
            public string InvoiceCustomerPhoneNumber { get; set; }
            public string ShippingCustomerName { get; set; }
            public string ShippingCustomerPhoneNumber { get; set; }
            public string ShippingCustomerCountryName { get; set; }

            public Guid? CarrierId { get; set; }
            public string CarrierName { get; set; }
            public string CarrierIconName { get; set; }
            public string CarrierServiceTypeName { get; set; }
            public bool CarrierRequireServiceTypeChange { get; set; }
        }

        public class ControlLocationModel
        {
            public string Barcode { get; set; }
            public Guid? Id { get; set; }
        }
    }
}
