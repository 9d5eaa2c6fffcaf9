/*
 * Builds and saves an MM document moving stock from a source to a destination warehouse through
 * Subiekt Sfera, and reports what was moved for each requested position. Both warehouses are
 * resolved by symbol and the products' stock is read before any Sfera session opens; only the
 * source warehouse's stock rows are kept. Inside the STA thread each position is capped at that
 * stock, and nothing is saved when no quantity moves. A failed save is retried once after Subiekt
 * reduces the positions to what is available. The shared result object is filled inside the thread
 * and returned after Run.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Subiekt.MM;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Document.Category.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Services;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Db;
using InsERT;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Warehouse.Documents.Services.MM;

public class MMDocumentCreationService
{
    private readonly ISubiektWarehouseDictionaryService _subiektWarehouseDictionaryService;
    private readonly ProductDbService _productDbService;
    private readonly ISubiektDocumentCategoryService _subiektDocumentCategoryService;
    
    private readonly SubiektSferaApplicationServiceFactory _subiektSferaApplicationServiceFactory;

    public MMDocumentCreationService(
        ISubiektWarehouseDictionaryService subiektWarehouseDictionaryService,
        ProductDbService productDbService,
        ISubiektDocumentCategoryService subiektDocumentCategoryService,
        SubiektSferaApplicationServiceFactory subiektSferaApplicationServiceFactory
    )
    {
        _subiektWarehouseDictionaryService = subiektWarehouseDictionaryService;
        _productDbService = productDbService;
        _subiektDocumentCategoryService = subiektDocumentCategoryService;
        _subiektSferaApplicationServiceFactory = subiektSferaApplicationServiceFactory;
    }

    /// <summary>
    /// Each requested position gets one result entry, in request order, including products without
    /// stock. When nothing can be moved, or no positions are requested, no document is saved and
    /// DocumentNumber stays null.
    /// </summary>
    public async Task<CreateMmDocumentResult> CreateDocument(SubiektCreateMMDocument documentData)
    {
        // Get warehouse detail based on provided symbol
        var subiektWarehouseSource =  _subiektWarehouseDictionaryService.GetSubiektWarehouses(
            documentData.ConnectionString,
            new List<string>(1) { documentData.SourceWarehouseSymbol }
            )
            .FirstOrDefault();
        
        // The null-conditional check catches both an unknown symbol, where FirstOrDefault gives
        // null, and a warehouse row without an id. The destination is checked the same way, so a
        // bad symbol fails before Subiekt is started.
        if (subiektWarehouseSource?.mag_Id == null)
        {
            // Warehouse id is not valid
            throw new ExternalIntegrationWarehouseNotFoundException();
        }

        var subiektWarehouseDestination = _subiektWarehouseDictionaryService.GetSubiektWarehouses(
                documentData.ConnectionString,
                new List<string>(1) { documentData.DestinationWarehouseSymbol }
                )
                .FirstOrDefault();
            
        if (subiektWarehouseDestination?.mag_Id == null)
        {
                // Warehouse id is not valid
                throw new ExternalIntegrationWarehouseNotFoundException();
        }

        // Collect all product stock in source warehouse
        var productStocks = await _productDbService.GetProductStock(documentData.ConnectionString, documentData.Positions.Select(p => p.ProductId).ToList());
        // Symbols are compared lower-cased, so "mag" matches "MAG". ToDictionary throws if the
        // source warehouse yields two stock rows for the same product.
        var productStocksInSourceWarehouseDict = productStocks
            .Where(p => p.WarehouseSymbol.ToLower() == documentData.SourceWarehouseSymbol.ToLower())
            .ToDictionary(p => p.ProductId);

        // The capacity is preset to one entry per requested position.
        var createDocumentResult = new CreateMmDocumentResult()
        {
            CreateDocumentPositionsResult = new List<CreateMmDocumentPositionResult>(documentData.Positions.Count)
        };

        // Run the entire Subiekt embedding in a dedicated STA thread
        var runner = new StaThreadRunner(() =>
        {
            _subiektSferaApplicationServiceFactory
                .GetInstance(documentData.ConnectionString, documentData.OperatorLogin, documentData.OperatorPassword)
                .DoAction((subiektApp) =>
                {
                    // Both are declared outside the try so the finally block can release them.
                    SuDokumentyManager? subiektDocumentManager = null;
                    SuDokument? subiektDocument = null;
                    try
                    {
                        subiektDocumentManager = subiektApp.SuDokumentyManager;
                        subiektDocument = (SuDokument)subiektDocumentManager.DodajMM();
                        subiektDocument.MagazynNadawczyId = subiektWarehouseSource.mag_Id;
                        subiektDocument.MagazynOdbiorczyId = subiektWarehouseDestination.mag_Id;
                        subiektDocument.KategoriaId = _subiektDocumentCategoryService.GetSubiektDocumentCategory(documentData.ConnectionString, documentData.DocumentCategoryName).kat_Id;
                        
                        // Pairs each result entry with the position actually added to the
                        // document, so quantities that Subiekt cuts during a failed save can be
                        // copied back to the right entry.
                        var addedPositions = new List<(CreateMmDocumentPositionResult Result, SuPozycja Position)>();
                        foreach (var documentPosition in documentData.Positions)
                        {
                            int quantityMoved = 0;
                            SuPozycja? addedPosition = null;
                            // Search in Subiekt warehouse all available stock for given product
                            if (productStocksInSourceWarehouseDict.TryGetValue(documentPosition.ProductId, out var productStock))
                            {
                                // Stock is truncated to whole units before capping: stock 7.6 with
                                // 10 requested gives 7. A product absent from the source warehouse
                                // keeps 0 and gets no position.
                                quantityMoved = Math.Min((int)productStock.Stock, documentPosition.Quantity);
                                
                                if (quantityMoved > 0)
                                {
                                    var position = (SuPozycja)subiektDocument.Pozycje.Dodaj(documentPosition.ProductId);
                                    position.IloscJm = quantityMoved;
                                    addedPosition = position;
                                }
                            }

                            var positionResult = new CreateMmDocumentPositionResult()
                            {
                                ProductQuantityToMove = documentPosition.Quantity,
                                ProductQuantityMoved = quantityMoved,
                                ProductReference = documentPosition.ProductId.ToString(),
                                SourceWarehouseReference = documentData.SourceWarehouseSymbol
                            };
                            createDocumentResult.CreateDocumentPositionsResult.Add(positionResult);
                            // Positions that moved nothing are reported but not tracked, since
                            // they have no document position.
                            if (addedPosition != null) addedPositions.Add((positionResult, addedPosition));
                        }

                        subiektDocument.Uwagi = documentData.Comment;
                        
                        // All() is also true for an empty list. Returning here skips Zapisz and
                        // Zamknij, but the finally block still releases the COM objects.
                        if(createDocumentResult.CreateDocumentPositionsResult.All(p => p.ProductQuantityMoved == 0)) return;
                    
                        // Save document
                        try
                        {
                            subiektDocument.Zapisz();
                        }
                        catch (Exception)
                        {
                            // After a failed save, Subiekt lists the positions it cannot fill. If
                            // it lists any, reservations are ignored and quantities are reduced to
                            // what is available. The reduced quantities then replace the reported
                            // ones, so 10 moved can become 6, and the save is tried once more; a
                            // second failure propagates. Any other failure is rethrown with its
                            // original stack.
                            var missingPositions = subiektDocument.PozycjeBrakujace;
                            if (missingPositions != null && missingPositions.Liczba > 0)
                            {
                                missingPositions.PomijanieRezerwacji = true; 
                                missingPositions.ZmniejszIlosciNaPozycjach();
                                foreach (var (positionResult, position) in addedPositions)
                                {
                                    positionResult.ProductQuantityMoved = Convert.ToInt32(position.IloscJm);
                                }
                                subiektDocument.Zapisz();   
                            }
                            else
                            {
                                throw;
                            }
                        }
                        
                        
                        // A save that throws nothing but leaves the number empty is treated as a
                        // failure, and the document is then not closed.
                        createDocumentResult.DocumentNumber = subiektDocument.NumerPelny?.ToString();
                        if (string.IsNullOrEmpty(createDocumentResult.DocumentNumber))
                        {
                            throw new Exception("Subiekt did not throw error while saving document but document has no number");
                        }
                        
                        subiektDocument.Zamknij();
                    }
                    finally
                    {
                        // Runs on success, on the early return and on an exception alike.
                        subiektDocument.ReleaseComObject();
                        subiektDocumentManager.ReleaseComObject();
                    }
                }, $"Create MM document from {documentData.SourceWarehouseSymbol} to {documentData.DestinationWarehouseSymbol}");
        });
        
        // Execute the synchronous COM interop in the isolated thread and wait for completion
        runner.Run();
        
        return createDocumentResult;
    }
}
