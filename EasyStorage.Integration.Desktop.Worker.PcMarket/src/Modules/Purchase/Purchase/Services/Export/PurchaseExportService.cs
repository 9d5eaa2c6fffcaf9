/*
 * Turns the flat purchase rows from PurchaseDbService into one import entity per purchase
 * document. Rows are grouped by document id. The first row of each group supplies the header,
 * supplier and warehouse, and every row in the group becomes one product line. A failure while
 * mapping one group yields an error entity for that document only, and the other documents still
 * map normally.
 */
using EasyStorage.Integration.Common.Modules.Purchase;
using EasyStorage.Integration.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.PcMarket;
using EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Db;
using PurchaseProductImport = EasyStorage.Integration.Common.Modules.Purchase.Purchase.PurchaseProductImport;
using PurchaseWithProductDbModel = EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Models.PurchaseWithProductDbModel;

namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Services.Export
{
    public class PurchaseExportService
    {
        private readonly PurchaseDbService _purchaseDbService;

        public PurchaseExportService(PurchaseDbService purchaseDbService)
        {
            _purchaseDbService = purchaseDbService;
        }

        public async Task<List<IImportEntity<PurchaseImportEntityReference>>> ExportPurchasesProducts(PcMarketGetPurchasesForExportSettings settings)
        {
            // The database read runs before any grouping and sits outside the per-group try, so
            // its exceptions leave this method.
            return (await _purchaseDbService
                .GetWithProducts(settings.ConnectionString, settings.SendToWmsText, settings.ImportProductsGroupsToIgnore, settings.MaxResults))
                .GroupBy(p =>
                    new
                    {
                        p.Reference
                    })
                .Select(p =>
                {
                    // Starts empty so that an error entity built before the number is read still
                    // has a number, even if it is an empty one.
                    var purchaseNumber = string.Empty;

                    PurchaseWithProductDbModel dbProduct;

                    try
                    {
                        dbProduct = p.First();

                        purchaseNumber = dbProduct.Number;

                        // The reference pairs the document id, as text, with the document number.
                        // The error entity below uses the same pair.
                        var purchaseReference = new PurchaseImportEntityReference(p.Key.Reference.ToString(), purchaseNumber);

                        // The warehouse reference fills both warehouse arguments. If the quantity
                        // is fractional, the (int) cast drops the fraction, so 2.75 becomes 2.
                        // Only items implementing IPurchaseStockItemImport are kept. The product
                        // list is materialized here inside the try, so a failure mapping any line
                        // is caught too.
                        IPurchaseImport purchaseUpdate = new PurchaseImport(
                            purchaseReference,
                            dbProduct.Number,
                            dbProduct.Comment,
                            dbProduct.SupplierReference,
                            new SupplierImport(
                                dbProduct.SupplierReference,
                                dbProduct.SupplierName,
                                dbProduct.SupplierCountry,
                                dbProduct.SupplierStreet,
                                dbProduct.SupplierPostCode,
                                dbProduct.SupplierCity,
                                dbProduct.SupplierPhoneNumber,
                                dbProduct.SupplierTaxId
                            ),
                            new List<IWarehouseImport>
                            {
                                new WarehouseImport(dbProduct.WarehouseReference, dbProduct.WarehouseReference)
                            },
                            p.Select(pr => new PurchaseProductImport(
                                pr.ProductId.ToString(),
                                pr.ProductBarcode,
                                pr.ProductCode,
                                (int) pr.ProductQuantity)).OfType<IPurchaseStockItemImport>().ToList()
                        );

                        return
                            new ImportEntity<PurchaseImportEntityReference, IPurchaseImport>(purchaseReference,
                                purchaseUpdate) as IImportEntity<PurchaseImportEntityReference>;
                    }
                    catch (Exception ex)
                    {
                        // Builds the error entity from the document id, whatever number was read
                        // so far, and the exception itself.
                        return new ImportEntityError<PurchaseImportEntityReference, IPurchaseImport>(
                            new PurchaseImportEntityReference(p.Key.Reference.ToString(), purchaseNumber), ex);
                    }
                })
                .ToList();
        }
    }
}
