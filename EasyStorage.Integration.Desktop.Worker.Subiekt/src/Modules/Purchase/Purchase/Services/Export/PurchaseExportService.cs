/*
 * Turns the flat purchase rows returned by PurchaseDbService into import entities, one for each
 * document. Rows are grouped on the document header fields, and the rows in a group become that
 * document's stock items. Each document is built inside its own try block. A failure therefore
 * becomes an ImportEntityError for that document only, and the other documents are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Integration.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Services.Export;

public class PurchaseExportService
{
    private readonly PurchaseDbService _purchaseDbService;

    public PurchaseExportService(PurchaseDbService purchaseDbService)
    {
        _purchaseDbService = purchaseDbService;
    }

    public async Task<List<IImportEntity<PurchaseImportEntityReference>>> ExportPurchasesProducts(SubiektGetPurchasesForExportSettings settings)
    {
        var purchasesDataRows = await _purchaseDbService.GetWithStockItems(settings.ConnectionString, settings.WmsActionText, settings.SendToWmsText, settings.MaxResults,
            settings.ExportMm, settings.ExportPz, settings.ExportPw, settings.ExportZd, settings.WmsProductSetAsProductOwnFieldName, settings.WmsProductSetAsProductOwnFieldValue);

        // The key is an anonymous type, so rows are grouped by value equality across all nine
        // fields. Two rows with the same dok_Id but a different mag_Nazwa would form two groups
        // and give two entities for one document.
        var purchases = purchasesDataRows.GroupBy(p => new
            {
                p.dok_Id,
                p.dok_Typ,
                p.dok_NrPelny,
                p.dok_Uwagi,
                p.dok_PlatnikId,
                p.kh_Symbol,
                p.adr_NazwaPelna,
                p.mag_Symbol,
                p.mag_Nazwa
            })
            .ToList();

        // The try also covers building the items, because the inner Select is forced by ToList
        // inside it. An exception from any row marks only that document as an error.
        return purchases.Select(p =>
        {
            try
            {
                var purchaseReference =
                    new PurchaseImportEntityReference(p.Key.dok_Id.ToString(), p.Key.dok_NrPelny, GetDocumentReferenceType(p.Key.dok_Typ));

                // A payer id of 0 or less becomes null for both the purchase and its supplier. The
                // supplier name falls back to kh_Symbol when adr_NazwaPelna is null. The country
                // is fixed to PL, and the single warehouse is wrapped in a one-element list.
                return new ImportEntity<PurchaseImportEntityReference, Integration.Common.Modules.Purchase.Purchase.IPurchaseImport>(
                    purchaseReference,
                    new PurchaseImport(
                        purchaseReference,
                        p.Key.dok_NrPelny,
                        p.Key.dok_Uwagi,
                        p.Key.dok_PlatnikId > 0 ? p.Key.dok_PlatnikId.ToString() : null,
                        new SupplierImport(p.Key.dok_PlatnikId > 0 ? p.Key.dok_PlatnikId.ToString() : null,
                            p.Key.adr_NazwaPelna ?? p.Key.kh_Symbol,
                            "PL",
                            null, null, null, null, null
                        ),
                        new List<IWarehouseImport>() { new WarehouseImport(p.Key.mag_Symbol.ToString(), p.Key.mag_Nazwa) },
                        p.Select(pr =>
                        {
                            Integration.Common.Modules.Purchase.Purchase.IPurchaseStockItemImport stockItem;

                            if (pr.StockType == SubiektStockItemType.Product)
                            {
                                // The (int) cast on ob_IloscMag drops any fractional part toward
                                // zero, so 2.9 becomes 2.
                                stockItem = new Integration.Common.Modules.Purchase.Purchase.PurchaseProductImport(
                                    pr.ob_TowId.ToString(), pr.tw_PodstKodKresk, pr.tw_Symbol, (int)pr.ob_IloscMag, null);
                            }
                            else if (pr.StockType == SubiektStockItemType.ProductSet)
                            {
                                stockItem = new Integration.Common.Modules.Purchase.Purchase.PurchaseProductSetImport(
                                    pr.ob_TowId.ToString(), pr.tw_PodstKodKresk, pr.tw_Symbol, (int)pr.ob_IloscMag, null);
                            }
                            else
                            {
                                // Any StockType other than Product or ProductSet lands here, so
                                // the document is still built with an unknown item.
                                stockItem = new Integration.Common.Modules.Purchase.Purchase.PurchaseUnknownStockItemImport(
                                    pr.ob_TowId.ToString(), pr.tw_PodstKodKresk, pr.tw_Symbol, (int)pr.ob_IloscMag, null);
                            }

                            return stockItem;
                        }).ToList()
                    )
                ) as IImportEntity<PurchaseImportEntityReference>;
            }
            catch (Exception e)
            {
                // The reference type is left null here. The exception is carried in the entry and
                // not rethrown.
                return new ImportEntityError<PurchaseImportEntityReference, Integration.Common.Modules.Purchase.Purchase.IPurchaseImport>(
                    new PurchaseImportEntityReference(p.Key.dok_Id.ToString(), p.Key.dok_NrPelny, null),
                    e
                );
            }
        }).ToList();
    }

    /// <summary>
    /// Only Pw, Mm and Zd get their own code. Every other type, Pz included, falls through the
    /// three checks to pz.
    /// </summary>
    private string GetDocumentReferenceType(SubiektDocumentType dok_Typ) =>
        dok_Typ == SubiektDocumentType.Pw ? "pw" :
        dok_Typ == SubiektDocumentType.Mm ? "mm" :
        dok_Typ == SubiektDocumentType.Zd ? "zd" :
        "pz";
} 
