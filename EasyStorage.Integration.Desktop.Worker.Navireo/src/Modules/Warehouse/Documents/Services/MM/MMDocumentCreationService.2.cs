/*
 * Creates a Navireo MM document that moves products from a source warehouse to a destination
 * warehouse. Warehouse ids and source-warehouse stock are read from the database before the
 * application starts. A NavireoSferaApplication is then created inside an StaThreadRunner, and the
 * document is filled, saved and closed in one DoAction callback. Each requested position is capped
 * at the whole-unit source stock and gets one result row, whether or not a line was added. When
 * the save fails and Navireo reports missing positions, the quantities are reduced, the results
 * are updated and the save is repeated once. When nothing can move, nothing is saved.
 */
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.MM;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.MM;

public class MMDocumentCreationService(
    INavireoWarehouseDictionaryService subiektWarehouseDictionaryService,
    IProductDbService productDbService,
    INavireoDocumentCategoryService navireoDocumentCategoryService) : IMMDocumentCreationService
{
    private readonly INavireoWarehouseDictionaryService _subiektWarehouseDictionaryService = subiektWarehouseDictionaryService;
    private readonly IProductDbService _productDbService = productDbService;
    private readonly INavireoDocumentCategoryService _navireoDocumentCategoryService = navireoDocumentCategoryService;

    public async Task<CreateMmDocumentResult> CreateDocument(NavireoCreateMMDocument documentData)
    {
        // Getting source and destination warehouse from navireo
        int sourceWarehouseId = _subiektWarehouseDictionaryService.GetNavireoWarehouse(documentData.ConnectionString, documentData.SourceWarehouseSymbol).mag_Id;
        // Only mag_Id is kept from each lookup, so the callback below works with plain ints.
        int destinationWarehouseId = _subiektWarehouseDictionaryService.GetNavireoWarehouse(documentData.ConnectionString, documentData.DestinationWarehouseSymbol).mag_Id;

        // Getting stock for products in source warehouse
        var productsIds = documentData.Positions.Select(p => p.ProductId).ToList();
        // One query covers every requested product across all warehouses. The filter that follows
        // keeps the source warehouse by comparing symbols through ToLower.
        var productsStocks = await _productDbService.GetProductStock(documentData.ConnectionString, productsIds);
        // ToDictionary throws if the same st_TowId appears twice for the source warehouse.
        // Products with no row there are simply absent from the dictionary.
        var productStocksInSourceWarehouseDict = productsStocks.Where(p => p.mag_Symbol.ToLower() == documentData.SourceWarehouseSymbol.ToLower()).ToDictionary(p => p.st_TowId);

        // The result list is sized to the number of input positions, since exactly one row is
        // added per position.
        CreateMmDocumentResult createDocumentResult = new()
        {
            CreateDocumentPositionsResult = new(capacity: documentData.Positions.Count)
        };

        // Starting navireo application and creating document
        var staThreadRunner = new StaThreadRunner(() =>
        {
            var app = new NavireoSferaApplication(documentData.ConnectionString, documentData.OperatorLogin, documentData.OperatorPassword);
            app.DoAction(navireoApp =>
            {
                InsERT.SuDokumentyManager? sudokManager = null;
                InsERT.SuDokument? newMMDocument = null;
                try
                {
                    sudokManager = navireoApp.SuDokumentyManager;
                    newMMDocument = sudokManager.DodajMM(); // Nowy dokument MM

                    newMMDocument.MagazynNadawczyId = sourceWarehouseId;
                    newMMDocument.MagazynOdbiorczyId = destinationWarehouseId;
                    // The category is looked up by name inside the callback, after the warehouses
                    // are set and before any position is added.
                    newMMDocument.KategoriaId = _navireoDocumentCategoryService.GetNavireoDocumentCategory(documentData.ConnectionString, documentData.DocumentCategoryName).kat_Id;

                    // Each added document line is kept with its result row, so the quantities can
                    // be read back if a save trims them.
                    var addedPositions = new List<(CreateMmDocumentPositionResult Result, InsERT.SuPozycja Position)>();
                    foreach (var position in documentData.Positions)
                    {
                        InsERT.SuPozycja? newMMDocumentPosition = null;
                        int maxPossibleQuantityToMove = 0;
                        if (productStocksInSourceWarehouseDict.TryGetValue(position.ProductId, out var stock))
                        {
                            // The stock is cast to int before the comparison; for example, 10
                            // requested with st_Stan 7.9 gives Min(7, 10) = 7. A stock of 0 or
                            // below leaves the position without a line and with 0 moved.
                            maxPossibleQuantityToMove = Math.Min((int)stock.st_Stan, position.Quantity);

                            if (maxPossibleQuantityToMove > 0)
                            {
                                // Dodaj returns an untyped object, which is cast to SuPozycja so
                                // that IloscJm can be set.
                                newMMDocumentPosition = (InsERT.SuPozycja)newMMDocument.Pozycje.Dodaj(position.ProductId);// Pozycja dokumentu MM                           
                                newMMDocumentPosition.IloscJm = maxPossibleQuantityToMove;
                            }
                        }

                        var positionResult = new CreateMmDocumentPositionResult
                        {
                            ProductQuantityToMove = position.Quantity,
                            ProductQuantityMoved = maxPossibleQuantityToMove,
                            ProductReference = position.ProductId.ToString(),
                            SourceWarehouseReference = documentData.SourceWarehouseSymbol
                        };
                        createDocumentResult.CreateDocumentPositionsResult.Add(positionResult);
                        if (newMMDocumentPosition != null) addedPositions.Add((positionResult, newMMDocumentPosition));
                    }

                    newMMDocument.Uwagi = documentData.Comment;

                    // There is no point in creating empty document
                    if (createDocumentResult.CreateDocumentPositionsResult.All(p => p.ProductQuantityMoved == 0))
                    {
                        // This return skips Zapisz, the numbering and Zamknij, so DocumentNumber
                        // stays unset. The finally block still releases the COM objects.
                        return;
                    }

                    try
                    {
                        newMMDocument.Zapisz();
                    }
                    catch (Exception saveDocumentException)
                    {
                        // Any exception from the first Zapisz arrives here. The retry happens only
                        // when Navireo lists missing positions; otherwise the original exception
                        // is rethrown.
                        var missingPositions = newMMDocument.PozycjeBrakujace;

                        if (missingPositions is not null && missingPositions.Liczba > 0)
                        {
                            // Reservations are ignored while ZmniejszIlosciNaPozycjach lowers the
                            // quantities on the positions. If the second Zapisz fails, that
                            // exception propagates.
                            missingPositions.PomijanieRezerwacji = true;
                            missingPositions.ZmniejszIlosciNaPozycjach();
                            // The results take the quantities left on the positions.
                            foreach (var (movedResult, movedPosition) in addedPositions)
                            {
                                movedResult.ProductQuantityMoved = Convert.ToInt32(movedPosition.IloscJm);
                            }
                            newMMDocument.Zapisz();
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // A save that does not throw still counts as a failure when it yields an empty
                    // full number.
                    createDocumentResult.DocumentNumber = newMMDocument.NumerPelny.ToString();

                    if (string.IsNullOrEmpty(createDocumentResult.DocumentNumber))
                    {
                        throw new Exception("Navireo did not throw error while saving document but document has no number");
                    }

                    newMMDocument.Zamknij();
                }
                finally
                {
                    newMMDocument?.ReleaseComObject();
                    sudokManager?.ReleaseComObject();
                }
            });
        });
        staThreadRunner.Run();

        return createDocumentResult;
    }
}
