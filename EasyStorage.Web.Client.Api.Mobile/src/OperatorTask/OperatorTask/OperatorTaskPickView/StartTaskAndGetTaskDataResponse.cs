/*
 * Data returned when a pick task starts: a success flag, a suggested pick container, the sales
 * tied to the task, the products with their quantities and a storage model. The nested types keep
 * these shapes local to this reply, and the sale model here differs from the one in
 * GetSalesInMultiPickGroupResponse.
 */
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageInputControlView;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class StartTaskAndGetTaskDataResponse
    {
        public bool Success { get; set; }

        public SuggestedPickContainerModel SuggestedPickContainer { get; set; }

        public List<SaleModel> SalesRelatedToTask { get; set; }

        public List<ProductModel> Products { get; set; }

        public StorageModel Storage { get; set; }

        public class SuggestedPickContainerModel
        {
            public Guid Id { get; set; }

            public string Barcode { get; set; }

            /// <summary>
            /// Nullable, so a suggested container may come without a sequence number.
            /// </summary>
            public int? Sequence { get; set; }

            /// <summary>
            /// Computed, not stored: every suggested container reports the PickContainer storage
            /// type, and there is no setter to change it.
            /// </summary>
            public StorageType StorageTypeId => StorageType.PickContainer;

            public bool IsExistingPickContainer { get; set; }
        }

        public class ProductModel
        {
            public Guid Id { get; set; }

            public string Code { get; set; }

            public string Barcode { get; set; }

            public string Name { get; set; }

            public string DisplayName { get; set; }

            public string Reference { get; set; }

            public string ImagePrimaryMediumUrl { get; set; }
            
            public bool ProductPackageWithoutBarcode { get; set; }

            public int Quantity { get; set; }
        }
        
        public class SaleModel
        {
            public Guid Id { get; set; }

            /// <summary>
            /// Each sale carries its own multi-pick flag and optional sale type Guid.
            /// </summary>
            public bool IsMultiPick { get; set; }

            public Guid? SaleTypeId { get; set; }   
        }
    }
}
