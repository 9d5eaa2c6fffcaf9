/*
 * Contract for a purchase read from an external system. Identifying fields are properties, while
 * supplier details and stock items come through Task-returning methods, letting an implementation
 * complete them asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;

namespace EasyStorage.Integration.Common.Modules.Purchase.Purchase
{
    public interface IPurchaseImport
    {
        PurchaseImportEntityReference PurchaseImportEntityReference { get; }
        string PurchaseNumber { get; }
        string Comment { get; }
        string SupplierReference { get; }
        List<IWarehouseImport> RelatedWarehouses { get; }

        Task<ISupplierImport> GetSupplierDetails();
        Task<IList<IPurchaseStockItemImport>> GetPurchaseStockItems();
    }
}
