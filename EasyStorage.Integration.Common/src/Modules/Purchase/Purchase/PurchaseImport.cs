/*
 * In-memory purchase whose supplier and stock items are supplied up front and handed back through
 * already completed tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Purchase.Purchase
{
    public class PurchaseImport : IPurchaseImport
    {
        /// <summary>
        /// Private but marked JsonProperty, so Newtonsoft.Json includes the supplier and items in
        /// the JSON even though no public property exposes them.
        /// </summary>
        [JsonProperty] private readonly ISupplierImport _supplier;
        [JsonProperty] private readonly IList<IPurchaseStockItemImport> _purchaseStockItems;

        public PurchaseImportEntityReference PurchaseImportEntityReference { get; }
        public string PurchaseNumber { get; }
        public string Comment { get; }
        /// <summary>
        /// Settable and stored untrimmed, unlike the read-only fields. It is not checked against
        /// the supplier object's Reference.
        /// </summary>
        public string SupplierReference { get; set; }
        public List<IWarehouseImport> RelatedWarehouses { get; }

        public PurchaseImport(
            PurchaseImportEntityReference purchaseImportEntityReference,
            string purchaseNumber,
            string comment,
            string supplierReference,
            ISupplierImport supplier,
            List<IWarehouseImport> relatedWarehouses,
            IList<IPurchaseStockItemImport> purchaseStockItems)
        {
            PurchaseImportEntityReference = purchaseImportEntityReference;
            PurchaseNumber = purchaseNumber;
            Comment = comment;
            SupplierReference = supplierReference;
            _supplier = supplier;
            _purchaseStockItems = purchaseStockItems;

            RelatedWarehouses = relatedWarehouses;
        }

        public Task<ISupplierImport> GetSupplierDetails()
        {
            return Task.FromResult(_supplier);
        }

        /// <summary>
        /// Virtual, so a subclass can replace the stored list. The base version returns the
        /// constructor's list itself, including a null list.
        /// </summary>
        public virtual Task<IList<IPurchaseStockItemImport>> GetPurchaseStockItems()
        {
            return Task.FromResult(_purchaseStockItems);
        }
    }
}
