/*
 * Creates, in the XL system, the target document for a sales order and fills it from a list of
 * sold products. Order metadata, order items and the warehouse are read and checked first, and
 * each failed check throws a business-logic exception. Only then is an XL session opened. In that
 * session a new document linked to the order is created and one position is added per sold
 * product. The document is then closed, its number is read back, and per-position results plus
 * that number are gathered into the returned result.
 */
using cdn_api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL.Results;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Models.ZsTargetDocument;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Services;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.ZsTargetDocument;

public class ZsTargetDocumentService
{
    private readonly ZsDocumentDbService _zsDocumentDbService;
    private readonly IWarehouseService _warehouseService;

    public ZsTargetDocumentService(ZsDocumentDbService zsDocumentDbService, IWarehouseService warehouseService)
    {
        _zsDocumentDbService = zsDocumentDbService;
        _warehouseService = warehouseService;
    }

    /// <summary>
    /// The checks run in a fixed order: order exists, order is not in the buffer, order has a
    /// target document type, warehouse is found. All four run before order items are read or any XL
    /// document is opened, so a rejected request creates nothing in XL.
    /// </summary>
    public async Task<CreateDefaultTargetDocumentResult> CreateDefaultTargetDocument(
        XLProcessVerifiedSaleSettings createDefaultTargetDopcumentSettings)
    {
        var orderMetadata = await _zsDocumentDbService.GetZsOrderMetadata(createDefaultTargetDopcumentSettings.DocumentId,
            createDefaultTargetDopcumentSettings.ConnectionString);

        if (orderMetadata == null)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.OrderNotFound);
        }

        if (orderMetadata.OrderInBuffer)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.OrderNotConfirmed);
        }

        if (orderMetadata.TargetDocumentType == TargetDocumentType.None)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.TargetDocumentTypeNone);
        }

        // Only the requested symbol is passed, and the first match is taken; an empty result gives
        // null.
        var warehouse = _warehouseService.GetWarehouses(createDefaultTargetDopcumentSettings.ConnectionString,
                new()
                {
                    createDefaultTargetDopcumentSettings.WarehouseSymbol
                })
            .FirstOrDefault();

        // A missing warehouse and a warehouse whose MAG_GIDNumer is 0 are both treated as not
        // found.
        if ((warehouse?.MAG_GIDNumer ?? 0) == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WarehouseNotFound);
        }


        var orderItems = await _zsDocumentDbService.GetZsOrderItems(createDefaultTargetDopcumentSettings.DocumentId,
            createDefaultTargetDopcumentSettings.ConnectionString);

        // The list capacity equals the number of sold products because exactly one result is added
        // per product, in input order.
        var createDocumentResult = new CreateDefaultTargetDocumentResult
        {
            CreateDocumentPositionsResult =
                new List<CreateDefaultTargetDocumentPositionResult>(createDefaultTargetDopcumentSettings.SaleProducts.Count)
        };

        var xlInstance = new XLApplicationInstance(createDefaultTargetDopcumentSettings.ConnectionString,
            createDefaultTargetDopcumentSettings.OperatorLogin, createDefaultTargetDopcumentSettings.OperatorPassword,
            createDefaultTargetDopcumentSettings.XLCompanyName, createDefaultTargetDopcumentSettings.XlLicenseKeyServer);

        // DocumentNumber and the position results are written inside this lambda into the captured
        // result object, so the returned object carries them only once the lambda has run.
        xlInstance.DoAction(optimaSession =>
        {
            var documentHandle = 0;
            var newDocument = new XLDokumentNagInfo_20220
            {
                Wersja = (int)XL.XLVersion.XL20220,
                Typ = (int)orderMetadata.TargetDocumentType,
                MagazynZ = createDefaultTargetDopcumentSettings.WarehouseSymbol,
                Akronim = orderMetadata.Knt_Akronim,
                ZamNumer = orderMetadata.ZaN_GIDNumer,
                ZamTyp = 960,
                ZamLp = orderMetadata.ZaN_GIDLp,
                Tryb = 2
            };

            // The call fills documentHandle by reference; every later position, close and
            // error-close call uses that handle. newDocument is read again after closing to build
            // the key for the number lookup.
            var optimaResult = cdn_api.cdn_api.XLNowyDokument(optimaSession, ref documentHandle, newDocument);
            if (optimaResult != (int)XLConstants.OperationResult.OperationOK)
            {
                throw new Exception("Document number cannot be created - " +
                                    XLApplicationInstance.TryGetError(optimaResult, nameof(cdn_api.cdn_api.XLNowyDokument)));
            }

            // Only position creation is wrapped here. If any position fails, the document is
            // closed with mode -1 and the original exception is rethrown. Failures from the normal
            // close or from the number lookup below do not pass through this block.
            try
            {
                var usedOrderItems = new HashSet<object>();
                //Create document positions
                foreach (var position in createDefaultTargetDopcumentSettings.SaleProducts)
                {
                    // A product with no matching order item still gets a position, but with no
                    // order link and no prices.
                    var newDocumentPosition = new XLDokumentElemInfo_20220()
                    {
                        Wersja = (int)XL.XLVersion.XL20220,
                        TowarKod = position.Code,
                        Ilosc = position.Quantity.ToString(),
                    };

                    //optional nighter CenaP and Cena must be used to determin XL Price level
                    if (orderItems.Any(i => i.ZaE_TwrKod == position.Code))
                    {
                        // When the same product code appears in several order items, the first
                        // not yet linked match is used; the first match when all are linked.
                        var orderItem = orderItems.Where(i => i.ZaE_TwrKod == position.Code)
                            .OrderBy(i => usedOrderItems.Contains(i)).First();
                        // Recording the chosen item steers the next product with the same code to
                        // another item. For example, with two order items for code A and three
                        // products of code A, the first two products link to the two items and the
                        // third links to the first item again.
                        usedOrderItems.Add(orderItem);
                        // The position reuses the header's order number and type and takes its own
                        // Lp from the matched order item.
                        newDocumentPosition.ZamNumer = newDocument.ZamNumer;
                        newDocumentPosition.ZamTyp = newDocument.ZamTyp;
                        newDocumentPosition.ZamLp = orderItem.ZaE_GIDLp;

                        newDocumentPosition.CenaP = orderItem.ZaE_CenaKatalogowa;
                        newDocumentPosition.Cena = orderItem.ZaE_CenaUzgodniona;
                    }

                    var optimaResultPositionCreation = cdn_api.cdn_api.XLDodajPozycje(documentHandle, newDocumentPosition);
                    if (optimaResultPositionCreation != (int)XLConstants.OperationResult.OperationOK)
                    {
                        throw new Exception("Document element cannot be added - " +
                                            XLApplicationInstance.TryGetError(optimaResultPositionCreation,
                                                nameof(cdn_api.cdn_api.XLDodajPozycje)));
                    }

                    // Both quantities equal the requested quantity because a failed position
                    // throws before any result is recorded, so no partial quantity is ever stored.
                    createDocumentResult.CreateDocumentPositionsResult.Add(new CreateDefaultTargetDocumentPositionResult()
                    {
                        ProductQuantityToSet = position.Quantity,
                        ProductQuantitySet = position.Quantity,
                        ProductReference = position.XLProductId.ToString(),
                        WarehouseReference = createDefaultTargetDopcumentSettings.WarehouseSymbol,
                    });
                }
            }
            catch (Exception)
            {
                var closureDocumentFailureDtop = new XLZamkniecieDokumentuInfo_20220
                {
                    Wersja = (int)XL.XLVersion.XL20220,
                    Tryb = -1
                };
                cdn_api.cdn_api.XLZamknijDokument(documentHandle, closureDocumentFailureDtop);
                throw;
            }

            //Close document
            var closureDocumentDto = new XLZamkniecieDokumentuInfo_20220()
            {
                Wersja = (int)XL.XLVersion.XL20220,
                Tryb = createDefaultTargetDopcumentSettings.KeepZsTargetDocumentInBuffer
                    ? 1
                    : 0,
            };

            // When this close fails, the exception is thrown without the mode -1 close used for
            // position failures.
            optimaResult = cdn_api.cdn_api.XLZamknijDokument(documentHandle, closureDocumentDto);
            if (optimaResult != (int)XLConstants.OperationResult.OperationOK)
            {
                throw new Exception(
                    $"Document cannot be closed - {XLApplicationInstance.TryGetError(optimaResult, nameof(cdn_api.cdn_api.XLZamknijDokument))}");
            }

            // The document is identified by the GID fields of newDocument, the same object passed
            // when the document was created.
            var documentKey = new XLNumerDokumentuInfo_20220
            {
                Wersja = (int)XL.XLVersion.XL20220,
                GIDFirma = newDocument.GIDFirma,
                GIDLp = newDocument.GIDLp,
                GIDNumer = newDocument.GIDNumer,
                GIDTyp = newDocument.GIDTyp
            };

            // On success the lookup fills NumerDokumentu on documentKey, which becomes the
            // result's DocumentNumber.
            var documentNumberResult = cdn_api.cdn_api.XLPobierzNumerDokumentu(documentKey);
            if (documentNumberResult != (int)XLConstants.OperationResult.OperationOK)
            {
                throw new Exception("Document number cannot be found - " +
                                    XLApplicationInstance.TryGetError(documentNumberResult, nameof(cdn_api.cdn_api.XLPobierzNumerDokumentu)));
            }

            createDocumentResult.DocumentNumber = documentKey.NumerDokumentu;
        });

        return createDocumentResult;
    }
}
