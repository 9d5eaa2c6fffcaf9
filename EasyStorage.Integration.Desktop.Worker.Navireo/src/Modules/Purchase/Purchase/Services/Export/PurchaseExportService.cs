/*
 * Turns the flat position rows from IPurchaseDbService into purchase import entities, one per
 * document. Rows are grouped on the document header fields, and each group becomes a
 * PurchaseImport with its supplier, a single warehouse and its product lines. A failure while
 * building one document yields an error entity for that document, and the rest are still exported.
 */
using EasyStorage.Integration.Common.Modules.Purchase.Purchase;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Purchase.Purchase.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Models;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Purchase.Purchase.Services.Export;

public class PurchaseExportService : IPurchaseExportService
{
    private readonly IPurchaseDbService _purchaseDbService;

    public PurchaseExportService(IPurchaseDbService purchaseDbService)
    {
        _purchaseDbService = purchaseDbService;
    }

    public async Task<List<IImportEntity<PurchaseImportEntityReference>>> ExportPurchasesProducts(NavireoGetPurchasesForExportSettings settings)
    {
        // Exceptions thrown by GetWithProducts, such as a missing own field, are not caught here
        // and leave this method; grouping uses value equality on the anonymous key, so all rows of
        // one document, which carry the same header values, form one group.
        return (await _purchaseDbService.GetWithProducts(settings.ConnectionString, settings.WmsActionText, settings.SendToWmsText, settings.ExportPzDocuments, settings.ExportPwDocuments,settings.ExportMmDocuments,settings.ExportZdDocuments, settings.MaxResults))
                                        .GroupBy(p => new
                                        {
                                            p.dok_Typ,
                                            p.dok_Id,
                                            p.dok_NrPelny,
                                            p.dok_Uwagi,
                                            p.dok_PlatnikId,
                                            p.kh_Symbol,
                                            p.adr_NazwaPelna,
                                            p.mag_Symbol,
                                            p.mag_Nazwa,
                                        })
                                        .ToList()
                                        .Select(p =>
                                        {
                                            // The catch covers only this document's mapping, e.g.
                                            // a null mag_Symbol from an unmatched warehouse join
                                            // throws here and becomes an error entity.
                                            try
                                            {
                                                var purchaseReference = new PurchaseImportEntityReference(p.Key.dok_Id.ToString(), p.Key.dok_NrPelny, GetDocumentReferenceType(p.Key.dok_Typ));
                                                // The supplier name falls back to kh_Symbol when no
                                                // main address name exists, and the country is fixed
                                                // to "PL"; quantities are cast to int, so 2.75
                                                // becomes 2.
                                                var purchase = new PurchaseImport(purchaseReference,
                                                                                  p.Key.dok_NrPelny,
                                                                                  p.Key.dok_Uwagi,
                                                                                  p.Key.dok_PlatnikId.ToString(),
                                                                                  new SupplierImport(p.Key.dok_PlatnikId.ToString(), p.Key.adr_NazwaPelna ?? p.Key.kh_Symbol, "PL", null, null, null, null, null),
                                                                                  new List<IWarehouseImport>
                                                                                  {
                                                                                      new WarehouseImport(p.Key.mag_Symbol.ToString(), p.Key.mag_Nazwa)
                                                                                  },
                                                                                  p.Select(p => new PurchaseProductImport(p.ob_TowId.ToString(), p.tw_PodstKodKresk, p.tw_Symbol, (int) p.ob_IloscMag, null)).OfType<IPurchaseStockItemImport>().ToList());
                                                return (IImportEntity<PurchaseImportEntityReference>) new ImportEntity<PurchaseImportEntityReference, IPurchaseImport>(purchaseReference, purchase);
                                            }
                                            catch (Exception e)
                                            {
                                                // The error reference id is the anonymous key's
                                                // ToString, which lists all key fields in braces
                                                // instead of the bare document id, and its document
                                                // type is null.
                                                return new ImportEntityError<PurchaseImportEntityReference, IPurchaseImport>(new PurchaseImportEntityReference(p.Key.ToString(), p.Key.dok_NrPelny, null), e);
                                            }
                                        })
                                        .ToList();
    }

    /// <summary>
    /// Any type other than PW, MM or ZD, PZ included, maps to "pz".
    /// </summary>
    private string GetDocumentReferenceType(NavireoDocumentType dok_Typ)
    {
        if (dok_Typ == NavireoDocumentType.PW)
        {
            return "pw";
        }

        if (dok_Typ == NavireoDocumentType.MM)
        {
            return "mm";
        }

        if (dok_Typ == NavireoDocumentType.ZD)
        {
            return "zd";
        }

        return "pz";
    }
}
