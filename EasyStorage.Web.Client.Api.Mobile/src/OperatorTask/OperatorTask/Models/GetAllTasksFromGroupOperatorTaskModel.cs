/*
 * Flat view model of one operator task from a group, covering timing, quantity, weight, carrier,
 * assigned users and performer. Nested models describe its group, its source and destination
 * storage and zone, and its product. None of the nested classes refers back to the task, so the
 * whole graph is a plain tree of values. Zones are keyed by int, storages and products by Guid.
 */
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Warehouse.Location;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models
{
    public class GetAllTasksFromGroupOperatorTaskModel
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
        public OperatorTaskType OperatorTaskTypeId { get; set; }
        public int Quantity { get; set; }
        public DateTime? BeginTime { get; set; }
        public DateTime? EndTime { get; set; }
        public OperatorTaskGroupModel OperatorTaskGroup { get; set; }
        public DateTime? LastModificationTime { get; set; }
        public StorageModel SourceStorage { get; set; }
        public ZoneModel SourceZone { get; set; }
        public ProductModel Product { get; set; }
        public StorageModel DestinationStorage { get; set; }
        public ZoneModel DestinationZone { get; set; }
        public double Weight { get; set; }
        /// <summary>
        /// AssignedUsersIds has no initializer and stays null unless set, unlike the defaulted
        /// lists in GetAllTasksFromGroupFilterModel.
        /// </summary>
        public List<Guid> AssignedUsersIds { get; set; }
        public string CarrierName { get; set; }
        public Guid? PerformerUserId { get; set; }
        public Guid? StocktakeId { get; set; }

        /// <summary>
        /// Summary of the task's group: its type, an optional delivery id and number, a comment,
        /// and the sale numbers of its sales through OperatorTaskGroupSaleModel.
        /// </summary>
        public class OperatorTaskGroupModel
        {
            public Guid Id { get; set; }

            public OperatorTaskGroupType OperatorTaskGroupTypeId { get; set; }

            public Guid? DeliveryId { get; set; }

            public string DeliveryNumber { get; set; }

            public List<OperatorTaskGroupSaleModel> OperatorTaskGroupSales { get; set; }

            public string Comment { get; set; }
        }

        public class OperatorTaskGroupSaleModel
        {
            public string SaleNumber { get; set; }
        }

        /// <summary>
        /// Storage summary with its type and the nullable id, barcode and sequence of its location.
        /// </summary>
        public class StorageModel
        {
            public Guid Id { get; set; }
            public string Barcode { get; set; }
            public StorageType StorageTypeId { get; set; }
            public Guid? LocationId { get; set; }
            public string LocationBarcode { get; set; }
            public int? LocationSequence { get; set; }
            public long IsDeleted { get; set; }
        }

        /// <summary>
        /// Zone summary keyed by an int id, the same type used in the ZonesIds filter lists.
        /// </summary>
        public class ZoneModel
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public ZoneType ZoneTypeId { get; set; }
        }

        /// <summary>
        /// Product summary in which DefaultZoneId is nullable, while OwnerId is a non-nullable
        /// Guid.
        /// </summary>
        public class ProductModel
        {
            public Guid Id { get; set; }
            public int MeasurementUnitId { get; set; }
            public string ProductDisplayName { get; set; }
            public string Code { get; set; }
            public string Barcode { get; set; }
            public int? DefaultZoneId { get; set; }
            public Guid OwnerId { get; set; }
            public string OwnerReference { get; set; }
            public bool ProductPackageWithoutBarcode { get; set; }
        }
    }
}
