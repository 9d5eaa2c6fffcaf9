/*
 * Turns purchase-related document rows from two database services into import entities, one per
 * document. ExportPurchasesProducts reads first from PurchaseDocumentExportDbService and, if the
 * MaxResults budget is not used up, also from WarehouseDocumentExportDbService, then merges both
 * row lists. Rows are grouped into documents and each document's lines into stock items, and
 * DocumentMetadataService maps the document type to a reference type. A failure while building one
 * document yields an ImportEntityError for that document instead of aborting the export.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Document;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.PurchaseDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Db.WarehouseDocument;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.XL;
using EasyStorage.Integration.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Services.Export
{
    public class PurchaseExportService
    {
        readonly PurchaseDocumentExportDbService _purchaseDocumentDbService;
        readonly WarehouseDocumentExportDbService _warehouseDocumentExportDbService;
        readonly DocumentMetadataService _documentMetadataService;

        public PurchaseExportService(
            PurchaseDocumentExportDbService purchaseDocumentDbService, 
            WarehouseDocumentExportDbService warehouseDocumentExportDbService, 
            DocumentMetadataService documentMetadataService
        )
        {
            _purchaseDocumentDbService = purchaseDocumentDbService;
            _warehouseDocumentExportDbService = warehouseDocumentExportDbService;
            _documentMetadataService = documentMetadataService;
        }

        /// <summary>
        /// MaxResults is treated here as a count of documents, not rows. Each row is one product
        /// line, so documents are counted by their distinct DocumentId and DocumentType pair.
        /// </summary>
        public async Task<List<IImportEntity<PurchaseImportEntityReference>>> ExportPurchasesProducts(XLGetPurchasesForExportSettings settings)
        {           
            var maxResults = settings.MaxResults;

            var purchasesWithProducts = await _purchaseDocumentDbService.
                 GetWithProducts(settings.ConnectionString,
                                 settings.WmsActionText,
                                 settings.SendToWmsText,
                                 settings.ImportPzWithSendToWmsFlagAsPurchase,
                                 settings.ImportPzKorWithSendToWmsFlagAsPurchase,
                                 settings.ImportMMWithSendToWmsFlagAsPurchase,
                                 maxResults,
                                 settings.WmsProductSetAsProductAttributeName,
                                 settings.WmsProductSetAsProductAttributeValue);

            // Example: MaxResults 50 and 30 distinct documents from the first query leave 20 for
            // the second query. Fifty or more documents leave 0 or less, and the second query is
            // skipped.
            maxResults = maxResults - purchasesWithProducts.GroupBy(p => new { p.DocumentId, p.DocumentType }).Count();

            if (maxResults > 0)
            {
                var purchasesWithProductsPm = await _warehouseDocumentExportDbService.
                    GetWithProducts(settings.ConnectionString,
                                    settings.WmsActionText,
                                    settings.SendToWmsText,
                                    settings.ImportPmWithSendToWmsFlagAsPurchase,
                                    maxResults,
                                    settings.WmsProductSetAsProductAttributeName,
                                    settings.WmsProductSetAsProductAttributeValue);

                purchasesWithProducts.AddRange(purchasesWithProductsPm);
            }

            // The anonymous-type key is compared by value, so rows with the same id but a
            // different DocumentType stay separate documents.
            var result = purchasesWithProducts.GroupBy(p => new { p.DocumentId, p.DocumentType }).ToList().Select(d =>
            {
                // Declared outside the try so the catch can still report the document number if it
                // was read before the failure; otherwise it stays null.
                string documentReferenceWMSId = null;
                try
                {
                    // Each group holds at least one row, so First cannot fail. The header fields
                    // below are taken from this first row only.
                    var first = d.First();

                    documentReferenceWMSId = first.DocumentNumber;

                    var documentReferenceObject = d.Key.DocumentId;

                    var documentReference = new PurchaseImportEntityReference(
                            documentReferenceObject.ToString(),
                            first.DocumentNumber,
                            _documentMetadataService.GetDocumentReferenceType(first.DocumentType));

                    var purchaseDocumentNumber = first.DocumentNumber;

                    // Distinct comments across the rows are joined with a space, so a comment
                    // repeated on every line appears once.
                    var purchaseComment = d.Select(c => c.Comment).Distinct().JoinByIfNotNull(" ");

                    var supplierReferenceWMSId = first.SupplierId;

                    // The supplier name falls back to the supplier code when the name is null, and
                    // the third argument is fixed to "PL".
                    var supplier = new SupplierImport(
                        first.SupplierId,
                            first.SupplierName ?? first.SupplierCode,  // Name
                        @"PL");

                    var warehouses = new List<IWarehouseImport>
                    {
                        new WarehouseImport(first.WarehouseSymbol, first.WarehouseName)
                    };
                    
                    // Rows are grouped again by line document id and line number. Duplicate rows
                    // for one line therefore give a single stock item built from the first row's
                    // values, including its Quantity.
                    var purchaseStockItemImports = d.GroupBy(pr => new Tuple<int, int>(pr.ProductLineDocumentId, pr.ProductLineNo)).Select(pr =>
                    {
                        var firstRow = pr.First();

                        IPurchaseStockItemImport stockItemImport = null;

                        // StockItemType picks the import class. Any value other than Product or
                        // ProductSet becomes a PurchaseUnknownStockItemImport rather than an
                        // error.
                        if (firstRow.StockItemType == Infrastructure.Enum.StockItemTypeEnum.Product)
                            stockItemImport = new PurchaseProductImport(
                                firstRow.ProductGid,
                                firstRow.ProductBarcode,
                                firstRow.ProductCode,                                
                                firstRow.Quantity);
                        else if (firstRow.StockItemType == Infrastructure.Enum.StockItemTypeEnum.ProductSet)
                            stockItemImport = new PurchaseProductSetImport(
                                firstRow.ProductGid,
                                firstRow.ProductBarcode,
                                firstRow.ProductCode,                                
                                firstRow.Quantity);
                        else
                            stockItemImport = new PurchaseUnknownStockItemImport(
                                firstRow.ProductGid,
                                firstRow.ProductBarcode,
                                firstRow.ProductCode,                                
                                firstRow.Quantity);

                        return stockItemImport;
                    }).ToList();

                    // The inner ToList runs the line projection inside the try, so an exception
                    // from any stock item lands in this document's catch.
                    var purchase = new PurchaseImport(
                        documentReference,
                        purchaseDocumentNumber,
                        purchaseComment,
                        supplierReferenceWMSId,
                        supplier,
                        warehouses,
                        purchaseStockItemImports.OfType<IPurchaseStockItemImport>().ToList());

                    return new ImportEntity<PurchaseImportEntityReference, IPurchaseImport>(documentReference, purchase);
                }
                catch (Exception ex)
                {
                    // The error entity carries the document id, the document number if it was
                    // read, and a null reference type.
                    var documentReferenceObject = d.Key.DocumentId;

                    return new ImportEntityError<PurchaseImportEntityReference, IPurchaseImport>(
                        new PurchaseImportEntityReference(
                            documentReferenceObject.ToString(),
                            documentReferenceWMSId,
                            null),
                        ex) as IImportEntity<PurchaseImportEntityReference>;
                }
            }).ToList();

            // The final ToList builds every document here, so no work is deferred to the caller.
            return result;
        }
    }
}
