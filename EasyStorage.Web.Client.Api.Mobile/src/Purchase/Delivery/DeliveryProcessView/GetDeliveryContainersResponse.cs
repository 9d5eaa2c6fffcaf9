/*
 * List of a delivery's containers, each with its lock state, barcode, destination zone, weight
 * with unit symbol and operator task state. Containers is null until assigned.
 */
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView
{
	public partial class GetDeliveryContainersResponse
	{
		public List<DeliveryStorageModel> Containers { get; set; }

		public partial class DeliveryStorageModel
		{
			public Guid StorageId { get; set; }
			public Guid DeliveryId { get; set; }
			public bool IsLocked { get; set; }
			public string Barcode { get; set; }
			public bool HasProductWhichWasReceivedMoreOrLowerThanOrdered { get; set; }
			public string DestinationZoneName { get; set; }
			public int? DestinationZoneId { get; set; }
			/// <summary>
			/// Weight is a bare decimal; its unit travels separately in WeightUnitSymbol, so the
			/// number alone has no unit.
			/// </summary>
			public decimal Weight { get; set; }
			public string WeightUnitSymbol { get; set; }
			public TaskState TaskState { get; set; }
		}
	}
}
