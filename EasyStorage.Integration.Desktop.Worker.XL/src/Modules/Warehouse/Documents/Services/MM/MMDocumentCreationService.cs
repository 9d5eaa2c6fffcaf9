/*
 * Creates an XL DOCUMENT_MMW document from a source to a destination warehouse, moving per
 * position no more than the stock read for the source warehouse. CreateDocument first checks the
 * category attribute, both warehouses and the optional series, and reads stock, all before
 * DoAction runs, so bad input fails before any document is opened. Inside DoAction it opens a
 * document and adds positions. It then either cancels the document when nothing moved, or closes
 * it, reads its number and sets the category attribute. Every requested position gets a result
 * entry, including those that moved nothing.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.XL;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.MM;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;
using cdn_api;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Document;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Operator;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Services;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.MM;

public class MMDocumentCreationService : IMMDocumentCreationService
{
    private readonly IWarehouseService _warehouseService;
    private readonly ProductDbService _productDbService;
    private readonly XLAttributeService _xlAttributeService;
    private readonly IXLOperatorService _xLOperatorService;
    private readonly ILoggerService<MMDocumentCreationService> _loggerService;
    private readonly DocumentSerieService _documentSerieService;

    public MMDocumentCreationService(
        IWarehouseService warehouseService,
        ProductDbService productDbService,
        XLAttributeService xlAttributeService,
        IXLOperatorService xLOperatorService,
        ILoggerService<MMDocumentCreationService> loggerService,
        DocumentSerieService documentSerieService)
    {
        _warehouseService = warehouseService;
        _productDbService = productDbService;
        _xlAttributeService = xlAttributeService;
        _xLOperatorService = xLOperatorService;
        _loggerService = loggerService;
        _documentSerieService = documentSerieService;
    }

    public async Task<CreateMmDocumentResult> CreateDocument(XLCreateMMDocument documentData)
    {
        // An id of 0 counts as not found. The id is looked up for DOCUMENT_MMW and reused after
        // closing to set the category value.
        int documentCategryAttributeId = _xlAttributeService.GetAttributeDefinitionId(
            documentData.ConnectionString,
            documentData.DocumentCategoryAttributeName,
            XlEntityTypeEnum.DOCUMENT_MMW);
        if (documentCategryAttributeId == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XLAttributeNameNotFound);
        }

        // Stock is fetched for all position product ids, but only rows whose MAG_Kod matches the
        // source symbol ignoring case are kept, keyed by TwZ_TwrNumer. Entries are changed below,
        // so positions that repeat a product share one remaining amount.
        var productStocksInSourceWarehouseDict = (await _productDbService.GetStockInventory(
            documentData.ConnectionString,
            documentData.Positions.Select(p => p.XlProductId).ToList()))
            .Where(p => p.MAG_Kod.ToLower() == documentData.SourceWarehouseSymbol.ToLower())
            .ToDictionary(p => p.TwZ_TwrNumer);

        // Capacity matches the position count because the loop adds exactly one entry per
        // position.
        var createDocumentResult = new CreateMmDocumentResult()
        {
            CreateDocumentPositionsResult = new List<CreateMmDocumentPositionResult>(documentData.Positions.Count)
        };

        var xlApplication = new XLApplicationInstance(
            documentData.ConnectionString,
            documentData.OperatorLogin,
            documentData.OperatorPassword,
            documentData.XLCompanyName,
            documentData.XlLicenseKeyServer);

        var warehouseSource = _warehouseService.GetWarehouses(
            documentData.ConnectionString,
            new List<string> { documentData.SourceWarehouseSymbol }).FirstOrDefault();
        // A warehouse that is not found and one with MAG_GIDNumer 0 both raise the same error, for
        // the source and the destination alike.
        if ((warehouseSource?.MAG_GIDNumer ?? 0) == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XLDocumentSeriesBadMgaSymbol);
        }

        var warehouseDest = _warehouseService.GetWarehouses(
            documentData.ConnectionString,
            new List<string> { documentData.DestinationWarehouseSymbol }).FirstOrDefault();
        if ((warehouseDest?.MAG_GIDNumer ?? 0) == 0)
        {
            throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XLDocumentSeriesBadMgaSymbol);
        }

        // The series is trimmed and checked against the operator's main company. A blank or
        // whitespace series skips the check, and Seria is then left unset on the document.
        if (!string.IsNullOrWhiteSpace(documentData.DocumentSerie))
        {
            var isCorrectDocSerie = _documentSerieService.CheckIfSerieExists(
                documentData.ConnectionString,
                _xLOperatorService.GetOperatorMainCompanyId(
                    documentData.ConnectionString,
                    documentData.OperatorLogin),
                documentData.DocumentSerie.Trim());
            if (!isCorrectDocSerie)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.XLDocumentSeriesNotFound);
            }
        }

        await xlApplication.DoAction(async (optimaSession) =>
        {
            // XLNowyDokument fills this through ref, and every later add, close and cancel call on
            // this document uses it.
            var documentHandle = 0;

            // The GID fields of documentInfo are read again after closing to look up the document
            // number.
            var documentInfo = new XLDokumentNagInfo_20220
            {
                Wersja = 20220,
                Typ = (int)XlEntityTypeEnum.DOCUMENT_MMW,
                MagazynZ = documentData.SourceWarehouseSymbol,
                MagazynD = documentData.DestinationWarehouseSymbol,
                Opis = documentData.Comment,
                Tryb = 2
            };
            if (!string.IsNullOrWhiteSpace(documentData.DocumentSerie))
            {
                documentInfo.Seria = documentData.DocumentSerie.Trim();
            }

            var openNewDocResult = cdn_api.cdn_api.XLNowyDokument(
                optimaSession,
                ref documentHandle,
                documentInfo);
            // A failure here throws without cancelling, since no document was opened to cancel.
            if (openNewDocResult != 0)
            {
                throw new Exception(
                    $"Document number cannot be created - {XLApplicationInstance.TryGetError(openNewDocResult, "XLNowyDokument")}");
            }

            foreach (var position in documentData.Positions)
            {
                var quantity = 0;
                // A product with no stock row in the source warehouse moves 0 and adds no line.
                // Example: stock 5 and two positions of the same product asking 3 each; the first
                // moves 3, leaving 2, and the second moves Math.Min(2, 3) = 2.
                if (productStocksInSourceWarehouseDict.TryGetValue(position.XlProductId, out var stockItem))
                {
                    quantity = Math.Min((int)stockItem.Ilosc, position.Quantity);
                    if (quantity > 0)
                    {
                        var docElemInfo = new XLDokumentElemInfo_20220
                        {
                            Wersja = 20220,
                            TowarKod = position.Code,
                            Ilosc = quantity.ToString()
                        };

                        var addPositionResult = cdn_api.cdn_api.XLDodajPozycje(documentHandle, docElemInfo);
                        if (addPositionResult != 0)
                        {
                            // Cancels before throwing, which discards any lines already added to
                            // this document, and the exception then leaves DoAction.
                            CancelDocument(documentHandle);
                            throw new Exception(
                                $"Document element cannot be added - {XLApplicationInstance.TryGetError(addPositionResult, "XLDodajPozycje")}");
                        }
                        // Lowering the shared entry is what limits later positions for the same
                        // product to what is left.
                        stockItem.Ilosc -= quantity;
                    }
                }

                // Added whether or not a line was written, so ProductQuantityMoved 0 marks a
                // skipped position.
                createDocumentResult.CreateDocumentPositionsResult.Add(new CreateMmDocumentPositionResult()
                {
                    ProductReference = position.XlProductId.ToString(),
                    ProductQuantityToMove = position.Quantity,
                    ProductQuantityMoved = quantity,
                    SourceWarehouseReference = documentData.SourceWarehouseSymbol
                });
            }

            // When nothing was moved, the document is cancelled and not numbered, and the result
            // comes back with DocumentNumber unset.
            if (createDocumentResult.CreateDocumentPositionsResult.All(p => p.ProductQuantityMoved == 0))
            {
                CancelDocument(documentHandle);
                return;
            }

            // The normal close sets only Wersja and leaves Tryb at its default, unlike
            // CancelDocument.
            var closeDocumentInfo = new XLZamkniecieDokumentuInfo_20220
            {
                Wersja = 20220
            };
            var closeDocResult = cdn_api.cdn_api.XLZamknijDokument(documentHandle, closeDocumentInfo);
            // A close failure throws without calling CancelDocument.
            if (closeDocResult != 0)
            {
                throw new Exception($"Document cannot be closed - {XLApplicationInstance.TryGetError(closeDocResult, "XLZamknijDokument")}");
            }

            // The lookup fills NumerDokumentu on this object, which is then used for the log
            // message and the result.
            var getDocNumebr = new XLNumerDokumentuInfo_20220
            {
                Wersja = 20220,
                GIDFirma = documentInfo.GIDFirma,
                GIDLp = documentInfo.GIDLp,
                GIDNumer = documentInfo.GIDNumer,
                GIDTyp = documentInfo.GIDTyp
            };
            var getDocLabelResult = cdn_api.cdn_api.XLPobierzNumerDokumentu(getDocNumebr);
            if (getDocLabelResult != 0)
            {
                throw new Exception(
                    $"Document number cannot be found - {XLApplicationInstance.TryGetError(getDocLabelResult, "XLPobierzNumerDokumentu")}");
            }

            // The attribute is set only after the document is closed and numbered. A failure is
            // only logged as a warning, and the number is still returned.
            var setAttributeValueResult = await _xlAttributeService.SetAttributeValueOnDocument(
                documentData.ConnectionString,
                (int)XlEntityTypeEnum.DOCUMENT_MMW,
                documentInfo.GIDNumer,
                _xLOperatorService.GetOperatorMainCompanyId(documentData.ConnectionString, documentData.OperatorLogin),
                documentCategryAttributeId,
                documentData.DocumentCategoryName);
            if (!setAttributeValueResult.Success)
            {
                _loggerService.CreateEvent(
                    $"Document category name attribute has not been added to document {getDocNumebr.NumerDokumentu}: {setAttributeValueResult.Message}").LogWarning();
            }

            // Set only on this success path; cancelled and failed runs never reach it.
            createDocumentResult.DocumentNumber = getDocNumebr.NumerDokumentu;
        });

        // Comes back with DocumentNumber null when the document was cancelled for having no moved
        // quantity.
        return createDocumentResult;
    }

    /// <summary>
    /// Closes with Tryb -1. Its return code is ignored, so a failed cancel is silent and the caller
    /// goes on to throw or return.
    /// </summary>
    private static void CancelDocument(int documentHandle)
    {
        var cancelDocumentInfo = new XLZamkniecieDokumentuInfo_20220
        {
            Wersja = 20220,
            Tryb = -1
        };
        cdn_api.cdn_api.XLZamknijDokument(documentHandle, cancelDocumentInfo);
    }
}
