/*
 * Reply with a basket and a sale, either of which stays null unless assigned. The basket sums up a
 * container: barcode, storage type, finished state, on-hand quantity, multi-pick name, location
 * barcode and a list of sales. Those sales reuse the same sale type as the reply's top-level Sale.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.Warehouse.Storage;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView
{
    public class GetQuickActionsResponse
    {
        public QuickActionBasket Basket { get; set; }

        public QuickActionSale Sale { get; set; }
    }

    public class QuickActionBasket
    {
        public string Barcode { get; set; }

        public Guid ContainerId { get; set; }

        public StorageType StorageTypeId { get; set; }

        public bool IsFinished { get; set; }

        public int OnHandQuantity { get; set; }

        public string MultiPickName { get; set; }

        public string LocationBarcode { get; set; }

        /// <summary>
        /// A plain list of QuickActionSale; this type sets no limit on its length.
        /// </summary>
        public List<QuickActionSale> LastThreeSales { get; set; }

        public DateTime CreationTime { get; set; }
    }

    public class QuickActionSale
    {
        public Guid Id { get; set; }

        public string Number { get; set; }

        public string ReferenceNumber { get; set; }

        public DateTime CreationTime { get; set; }
    }
}
