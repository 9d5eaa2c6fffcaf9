/*
 * Products of a delivery with identity, barcode and display fields, ordered and received
 * quantities, and per-product flags for tracking or requiring expiration date, manufacturing date,
 * batch number and delivery number. Products is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class GetDeliveryProductsResponse
	{
		public List<DeliveryProductModel> Products { get; set; }

		public partial class DeliveryProductModel
		{
			public Guid ProductId { get; set; }
			public string ProductBarcode { get; set; }
			public string Tags { get; set; }
			public string ProductDisplayName { get; set; }
			public string ProductCode { get; set; }
			public string MeasurementUnitName { get; set; }
			public int? DestinationZoneId { get; set; }
			/// <summary>
			/// Plain ints with no derived value kept here; for example, ordered 10 and received 4
			/// leave the remaining 6 for the caller to work out.
			/// </summary>
			public int QuantityReceived { get; set; }
			public int QuantityOrdered { get; set; }
			public bool NeedsSpecialHandling { get; set; }
			public string ProductName { get; set; }
			public string ProductReference { get; set; }
			public bool ProductPackageWithoutBarcode { get; set; }
			/// <summary>
			/// Track and Require flags are separate properties for each attribute; nothing in this
			/// class makes Require imply Track.
			/// </summary>
			public bool TrackExpirationDate { get; set; }
			public bool RequireExpirationDate { get; set; }
			public bool TrackManufacturingDate { get; set; }
			public bool RequireManufacturingDate { get; set; }
			public bool TrackBatchNumber { get; set; }
			public bool RequireBatchNumber { get; set; }
			public bool TrackDeliveryNumber { get; set; }
		}
	}
}
