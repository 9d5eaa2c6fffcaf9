/*
 * Creates internal income or expense warehouse documents in XL through the cdn_api calls, one
 * document per warehouse. CreateDocument first checks the category attribute, the requested
 * warehouses and the optional series against the database, then calls
 * GetDocumentsPostionsResultsPredictions to split each requested quantity across warehouses.
 * Income positions all go to the first listed warehouse unchanged, while expense positions are
 * drawn from current stock in the order the warehouses are listed. The split positions are grouped
 * by warehouse and, inside one application session, each group becomes a document that is opened,
 * filled, closed, numbered and tagged with the category attribute. The returned list holds one
 * result per created document, with its position predictions and assigned number.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.XL.RwPw;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Document;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Operator;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Models.RwPw;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Db;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Services;
using cdn_api;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Services.RwPw
{
    public class RwPwDocumentCreationService : IRwPwDocumentCreationService
    {
        /// <summary>
        /// Collaborators injected by the constructor: warehouse and stock lookups, attribute
        /// definitions and values, the operator's company, document series, and warning logging.
        /// </summary>
        private readonly IWarehouseService _warehouseService;
        private readonly ProductDbService _productDbService;
        private readonly XLAttributeService _xlAttributeService;
        private readonly IXLOperatorService _xLOperatorService;
        private readonly ILoggerService<RwPwDocumentCreationService> _loggerService;
        private readonly DocumentSerieService _documentSerieService;

        public RwPwDocumentCreationService(IWarehouseService warehouseService,
                                           ProductDbService productDbService,
                                           XLAttributeService xlAttributeService,
                                           IXLOperatorService xLOperatorService,
                                           ILoggerService<RwPwDocumentCreationService> loggerService,
                                           DocumentSerieService documentSerieService)
        {
            _warehouseService = warehouseService;
            _productDbService = productDbService;
            _xlAttributeService = xlAttributeService;
            _xLOperatorService = xLOperatorService;
            _loggerService = loggerService;
            _documentSerieService = documentSerieService;
        }

        /// <summary>
        /// Every validation runs and may throw a business exception before the application session
        /// is opened, so a failed check creates no documents.
        /// </summary>
        public async Task<List<CreateExpenseIncomeDocumentResult>> CreateDocument(XLCreateRwPwDocument documentData)
        {
            // The attribute definition is looked up for the header entity type matching the
            // direction; a result of 0 means no definition was found, and the same id is reused
            // for every document created below.
            int documentCategryAttributeId = _xlAttributeService.GetAttributeDefinitionId(documentData.ConnectionString,
                documentData.DocumentCategoryAttributeName,
                documentData.DocumentType == ExpenseIncomeDocumentType.Income
                    ? XlEntityTypeEnum.DocumentHeaderIncome
                    : XlEntityTypeEnum.DocumentHeaderExpense);
            if (documentCategryAttributeId == 0)
            {
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.ErrorDocumentCategoryAttributeNameIsIncorrect);
            }
            // pobranie wszystkich magazynow do dokumentu z systemu XL
            var warehouses = _warehouseService.GetWarehouses(documentData.ConnectionString,
                documentData.WarehousesSymbols);
            // wszystkie magazyny powinny zostac utworzone 
            if (documentData.WarehousesSymbols.Select(s => s.ToLower()).Except(warehouses.Select(w => w.MAG_Kod.ToLower())).ToList().Any())
            {
                // Reached when any requested symbol, lowercased, has no matching MAG_Kod: with
                // symbols A1 and b2 and only A1 returned, b2 remains after Except and the request
                // is rejected.
                throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.WarehouseNotExistsInXL);
            }
            // The series is optional; a blank or whitespace value skips this check and leaves
            // Seria unset on the header, while a given value is trimmed both here and when it is
            // assigned below.
            if (!String.IsNullOrWhiteSpace(documentData.DocumentSerie))
            {
                bool doesSerieExists = _documentSerieService.CheckIfSerieExists(documentData.ConnectionString,
                    _xLOperatorService.GetOperatorMainCompanyId(documentData.ConnectionString,
                    documentData.OperatorLogin), documentData.DocumentSerie.Trim());
                if (!doesSerieExists)
                {
                    throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.DocumentSerieNotFoundInXL);
                }
            }

            // Each prediction ties a product to one warehouse with the requested and the actually
            // assignable quantity.
            var documentsPositionsPredictions = await GetDocumentsPostionsResultsPredictions(documentData);

            // Grouping compares WarehouseReference exactly; expense references come from the
            // MAG_Kod of stock rows, income references from the first requested symbol as
            // supplied.
            var createDocumentPositionsPredictionsGroupedByWarehouse = documentsPositionsPredictions.GroupBy(d => d.WarehouseReference)
                .ToList();

            var createDocumentsResult = new List<CreateExpenseIncomeDocumentResult>(createDocumentPositionsPredictionsGroupedByWarehouse.Count);

            // All documents are created inside a single DoAction call on this instance, whose
            // session is passed to XLNowyDokument.
            var mm = new XLApplicationInstance(documentData.ConnectionString,
                documentData.OperatorLogin,
                documentData.OperatorPassword,
                documentData.XLCompanyName, documentData.XlLicenseKeyServer);

            await mm.DoAction(async optimaSession =>
            {
                foreach (var positionsInWarehouse in createDocumentPositionsPredictionsGroupedByWarehouse)
                {
                    // if all positions are in value 0 for all warehoused documents do not continue
                    if (positionsInWarehouse.All(p => p.ProductQuantityAdjusted == 0))
                    {
                        // A group whose predictions are all zero gets no document and no result
                        // entry, for example an expense where every matching stock row was empty.
                        continue;
                    }

                    // The group key is matched case-insensitively back to the warehouse code as
                    // stored in XL, and that code becomes the target for income or the source for
                    // expense.
                    string warehouseSymbol = warehouses.First(w => w.MAG_Kod.ToLower() == positionsInWarehouse.Key.ToLower()).MAG_Kod;

                    // The result keeps every prediction in the group, including zero-quantity ones
                    // skipped below, so the caller can compare requested and adjusted quantities.
                    var documentResult = new CreateExpenseIncomeDocumentResult()
                    {
                        CreateDocumentPositionsResult = positionsInWarehouse.Cast<CreateExpenseIncomeDocumentPositionResult>().ToList()
                    };
                    // The result is added before any cdn_api call; DocumentNumber is filled only
                    // after all steps for this document succeed.
                    createDocumentsResult.Add(documentResult);

                    // Filled through the ref parameter of XLNowyDokument and then used to add
                    // positions and close this document.
                    int documentRefference = 0;
                    // utworzenie dokumentu
                    var addDocumentValueObject = new XLDokumentNagInfo_20220()
                    {
                        Wersja = 20220,
                        Typ = documentData.DocumentType == ExpenseIncomeDocumentType.Income ? 1617 : 1616,
                        Opis = documentData.Comment,
                        Tryb = 2
                    };

                    // Income sets the destination warehouse, expense the source warehouse.
                    if (documentData.DocumentType == ExpenseIncomeDocumentType.Income)
                    {
                        addDocumentValueObject.MagazynD = warehouseSymbol;
                    }
                    else
                    {
                        addDocumentValueObject.MagazynZ = warehouseSymbol;
                    }

                    if (!String.IsNullOrWhiteSpace(documentData.DocumentSerie))
                    {
                        addDocumentValueObject.Seria = documentData.DocumentSerie.Trim();
                    }

                    var adddDocumentResult = cdn_api.cdn_api.XLNowyDokument(optimaSession, ref documentRefference, addDocumentValueObject);

                    // Any non-zero return code is turned into an exception carrying the error
                    // text, which leaves DoAction and ends processing of the remaining groups.
                    if (adddDocumentResult != 0)
                    {
                        throw new Exception("Document number cannot be created - " + XLApplicationInstance.TryGetError(adddDocumentResult, "XLNowyDokument"));
                    }

                    // dodawanie pozycji do dokumentu
                    foreach (var position in positionsInWarehouse)
                    {
                        // Zero-quantity predictions stay in the result but are not added as
                        // document lines.
                        if (position.ProductQuantityAdjusted == 0)
                        {
                            continue;
                        }

                        // The quantity is passed as the string form of the integer adjusted
                        // quantity.
                        var addDocumentPositionValueObject = new XLDokumentElemInfo_20220()
                        {
                            Wersja = 20220,
                            TowarKod = position.ProductCode,
                            Ilosc = position.ProductQuantityAdjusted.ToString()
                        };

                        var addDocultepositionResult = cdn_api.cdn_api.XLDodajPozycje(documentRefference, addDocumentPositionValueObject);
                        if (addDocultepositionResult != 0)
                        {
                            throw new Exception("Document element cannot be added - " + XLApplicationInstance.TryGetError(addDocultepositionResult, "XLDodajPozycje"));
                        }
                    }

                    // Zamkniƒôcie dokumentu
                    var closeDocumentValueObject = new XLZamkniecieDokumentuInfo_20220()
                    {
                        Wersja = 20220,
                        Tryb = documentData.CreateDocumentInBuffer ? 1 : 0 // 1 - zatwierdzenie do buffora, 0 - zatwierdzenie do magazynu
                    };

                    // Positions must all be added before this call, since the document is closed
                    // using the same reference.
                    var closeDocumentResult = cdn_api.cdn_api.XLZamknijDokument(documentRefference,
                        closeDocumentValueObject);

                    // Wyst±pi³ b³±d podczas zamykania dokumentu.
                    if (closeDocumentResult != 0)
                    {
                        throw new Exception("Document cannot be closed - " + XLApplicationInstance.TryGetError(closeDocumentResult, "XLZamknijDokument"));
                    }

                    // Pobranie numeru nowo utworzonego dokumentu
                    var getDocNumebr = new XLNumerDokumentuInfo_20220()
                    {
                        Wersja = 20220,
                        GIDFirma = addDocumentValueObject.GIDFirma,
                        GIDLp = addDocumentValueObject.GIDLp,
                        GIDNumer = addDocumentValueObject.GIDNumer,
                        GIDTyp = addDocumentValueObject.GIDTyp
                    };

                    // The lookup uses the GID fields read back from addDocumentValueObject after
                    // XLNowyDokument, and NumerDokumentu is then read from getDocNumebr.
                    var getDocResutl = cdn_api.cdn_api.XLPobierzNumerDokumentu(getDocNumebr);

                    if (getDocResutl != 0)
                    {
                        throw new Exception("Document number cannot be found - " + XLApplicationInstance.TryGetError(getDocResutl, "XLPobierzNumerDokumentu"));
                    }

                    // The category value is written to the new header identified by GIDNumer,
                    // under the operator's main company id, which is fetched again for every
                    // document.
                    var attributeSetResult = await _xlAttributeService.SetAttributeValueOnDocument(
                        documentData.ConnectionString,
                        (int)(documentData.DocumentType == ExpenseIncomeDocumentType.Income
                            ? XlEntityTypeEnum.DocumentHeaderIncome
                            : XlEntityTypeEnum.DocumentHeaderExpense),
                        addDocumentValueObject.GIDNumer,
                        _xLOperatorService.GetOperatorMainCompanyId(documentData.ConnectionString, documentData.OperatorLogin), documentCategryAttributeId, documentData.DocumentCategoryName);

                    // A failed attribute write only logs a warning; the document stays created and
                    // its number is still recorded in the result.
                    if (!attributeSetResult.Success)
                    {
                        string message = "Document category name attribute has not been added to document " +
                                         $"{getDocNumebr.NumerDokumentu}: {attributeSetResult.Message}";
                        _loggerService.CreateEvent($"{message}").LogWarning();
                    }

                    documentResult.DocumentNumber = getDocNumebr.NumerDokumentu;
                }
            });

            return createDocumentsResult;
        }

        /// <summary>
        /// Builds the per-warehouse position predictions: income copies each position to the first
        /// requested warehouse, expense allocates quantities from current stock across the
        /// requested warehouses.
        /// </summary>
        private async Task<List<XLCreateExpenseIncomeDocumentPositionResult>> GetDocumentsPostionsResultsPredictions(XLCreateRwPwDocument documentData)
        {
            // Income positions keep their full quantity as both requested and adjusted, since
            // stock levels are not consulted.
            if (documentData.DocumentType == ExpenseIncomeDocumentType.Income)
            {
                // Dla Przyjec wewnetrznych/Protoko≈Ç√≥w nie musimy brac pod uwagi ilo≈õci dostƒôpnych poniewa≈º jestem dodajemy.
                return documentData.Positions.Select(p => new XLCreateExpenseIncomeDocumentPositionResult()
                {
                    ProductQuantityAdjusted = p.Quantity,
                    ProductQuantityToAdjust = p.Quantity,
                    ProductReference = p.XLProductId.ToString(),
                    WarehouseReference = documentData.WarehousesSymbols.First(),
                    ProductCode = p.Code
                }).ToList();
            }

            // Expense positions can produce several entries each, one per stock row they touch.
            var results = new List<XLCreateExpenseIncomeDocumentPositionResult>();

            // pobranie stanu magazynowego produktow ktore znajdujƒÖ siƒô w dokumencie i brane sƒÖ na wydanie
            var productsStock = await _productDbService.GetStockInventory(documentData.ConnectionString,
                documentData.Positions.Select(p => p.XLProductId).ToList());

            // rozpisanie wszystkich ilosci wydawanych produkt√≥w
            foreach (var position in documentData.Positions)
            {
                // Tracks how much of this position is still unallocated as the loop walks the
                // warehouses.
                int quantityToAdjust = position.Quantity;

                // tylko te produkty, ktore znajdujƒÖ sie w tym dokumencie i sa w magazynie wymienionym w dokumencie
                // sortowanie po kolejno≈õci magazyn√≥w po kt√≥rej powinny zostaƒá u≈ºyte
                var positionProductsStock = productsStock.Where(p => p.TwZ_TwrNumer == position.XLProductId && documentData.WarehousesSymbols.Any(s => s.ToLower() == p.MAG_Kod.ToLower()))
                    .OrderBy(p => documentData.WarehousesSymbols.FindIndex(s => s.ToLower() == p.MAG_Kod.ToLower())).ToList();

                // Rows are restricted to this product and the requested warehouses and ordered by
                // the warehouse's index in WarehousesSymbols; a product with no such rows yields
                // no entries at all.
                foreach (var productStock in positionProductsStock)
                {
                    // Once the position is fully allocated, later warehouses are not touched and
                    // get no entry.
                    if (quantityToAdjust == 0)
                    {
                        break;
                    }

                    // W wybranych magazynach nie znaleziono ilo≈õci na stanie magazynowym, ZO do dokumentu wydania wewnetrznego dodajemy pozycje
                    // z poleceniem listy wydania w magazynie, kt√≥ra nie bƒôdzie przynosi≈Ça wp≈Çywu na stan magazynowy.
                    if (productStock.Ilosc <= decimal.Zero)
                    {
                        // An empty or negative stock row still gets an entry with zero adjusted
                        // quantity and the full remaining quantity requested, and the loop moves
                        // on to the next warehouse.
                        results.Add(new XLCreateExpenseIncomeDocumentPositionResult()
                        {
                            ProductQuantityAdjusted = 0,
                            ProductQuantityToAdjust = quantityToAdjust,
                            ProductReference = position.XLProductId.ToString(),
                            WarehouseReference = productStock.MAG_Kod,
                            ProductCode = position.Code,
                        });
                        continue;
                    }

                    // w magazynie znajduje siƒô wystarczajaca ilo≈õc towaru na stanie magazynowym aby wydaƒá towar
                    if (productStock.Ilosc >= quantityToAdjust)
                    {
                        // ok
                        results.Add(new XLCreateExpenseIncomeDocumentPositionResult()
                        {
                            ProductQuantityAdjusted = quantityToAdjust,
                            ProductQuantityToAdjust = quantityToAdjust,
                            ProductReference = position.XLProductId.ToString(),
                            WarehouseReference = productStock.MAG_Kod,
                            ProductCode = position.Code
                        });
                        // The shared stock row is decremented, so a later position for the same
                        // product sees the reduced stock.
                        productStock.Ilosc -= quantityToAdjust;
                        quantityToAdjust = 0;
                    }
                    else
                    {
                        // za ma≈Ço towaru w magazynach by wydaƒá wszystkie ilo≈õci do dokumentu
                        results.Add(new XLCreateExpenseIncomeDocumentPositionResult()
                        {
                            ProductQuantityAdjusted = (int)productStock.Ilosc,
                            ProductQuantityToAdjust = quantityToAdjust,
                            ProductReference = position.XLProductId.ToString(),
                            WarehouseReference = productStock.MAG_Kod,
                            ProductCode = position.Code
                        });

                        // For a request of 5 with stock A=3 and B=10, A gets adjusted 3 and the
                        // remaining 2 then goes to B; with a fractional stock of 2.5, the cast
                        // gives an adjusted quantity of 2 and leaves 3 still to allocate.
                        quantityToAdjust -= (int)productStock.Ilosc;
                        // Only the whole part is removed, so in the 2.5 example 0.5 stays on the
                        // row; a later position needing at least 1 then gets an entry with zero
                        // adjusted there.
                        productStock.Ilosc -= (int)productStock.Ilosc;
                    }
                }
            }

            // Quantity still unallocated after the last matching row gets no further entry; the
            // last entry's ProductQuantityToAdjust shows what was still needed at that row.
            return results;
        }
    }
}
