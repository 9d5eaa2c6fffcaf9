/*
 * Builds a warehouse-to-warehouse MM document in Navireo from a request that carries a connection
 * string, warehouse symbols, operator credentials and product positions. Warehouse ids and
 * source-warehouse stock are read first, outside the application session, and become plain values.
 * Inside one DoAction callback the document is filled, with each position capped at the available
 * stock, while a result row is recorded for every requested position. If saving fails because
 * quantities are missing, those quantities are reduced and the save is retried once. When no
 * position moves anything, nothing is saved and the result carries no document number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InsERT;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.MM;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Document.Category.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Services;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.MM;

public class MMDocumentCreationService(
    INavireoWarehouseDictionaryService subiektWarehouseDictionaryService,
    IProductDbService productDbService,
    INavireoDocumentCategoryService navireoDocumentCategoryService,
    NavireoSferaApplicationServiceFactory navireoSferaApplicationServiceFactory,
    ILoggerService<ComScope> loggerService)
    : IMMDocumentCreationService
{
    public async Task<CreateMmDocumentResult> CreateDocument(NavireoCreateMMDocument documentData)
    {
        // Get navireo warehouses ids
        var sourceWarehouse = subiektWarehouseDictionaryService.GetNavireoWarehouse(documentData.ConnectionString, documentData.SourceWarehouseSymbol);
        var destinationWarehouse = subiektWarehouseDictionaryService.GetNavireoWarehouse(documentData.ConnectionString, documentData.DestinationWarehouseSymbol);

        // Only the ids are kept, so the callback below needs no warehouse lookup.
        var sourceWarehouseId = sourceWarehouse.mag_Id;
        var destinationWarehouseId = destinationWarehouse.mag_Id;

        // Get products available stock
        var productIds = documentData.Positions.Select(p => p.ProductId).ToList();
        // One query covers every requested product. The filter that follows compares symbols
        // case-insensitively through ToLower. ToDictionary throws if the same st_TowId appears
        // twice for the source warehouse.
        var productStocks = await productDbService.GetProductStock(documentData.ConnectionString, productIds);

        // Keep only source warehouse stocks
        var productStocksInSourceWarehouseDict = productStocks.Where(p => p.mag_Symbol.ToLower() == documentData.SourceWarehouseSymbol.ToLower())
            .ToDictionary(p => p.st_TowId);

        // Create document result object
        var createDocumentResult = new CreateMmDocumentResult
        {
            CreateDocumentPositionsResult = new List<CreateMmDocumentPositionResult>(documentData.Positions.Count)
        };

        // Create document using Navireo application
        var navireoService = navireoSferaApplicationServiceFactory.GetInstance(
                documentData.ConnectionString,
                documentData.OperatorLogin,
                documentData.OperatorPassword
            );
        navireoService.DoAction(navireoApp =>
            {
                // Every COM object obtained below goes through scope.Track. The scope is disposed
                // when the lambda exits, also when it throws.
                using var scope = new ComScope(loggerService);
                var documentManager = scope.Track(navireoApp.SuDokumentyManager);
                var document = scope.Track(documentManager.DodajMM());
                var documentPositions = scope.Track(document.Pozycje);

                // The warehouses and category are set on the document before any position is
                // added.
                document.MagazynNadawczyId = sourceWarehouseId;
                document.MagazynOdbiorczyId = destinationWarehouseId;
                document.KategoriaId = navireoDocumentCategoryService
                    .GetNavireoDocumentCategory(documentData.ConnectionString, documentData.DocumentCategoryName).kat_Id;

                var addedPositions = new List<(CreateMmDocumentPositionResult Result, SuPozycja Position)>();
                foreach (var position in documentData.Positions)
                {
                    // This stays 0 when the product has no stock row in the source warehouse, so
                    // it is still reported, with nothing moved.
                    var productQuantity = 0;
                    SuPozycja? addedPosition = null;
                    if (productStocksInSourceWarehouseDict.TryGetValue(
                            position.ProductId, out var positionDto))
                    {
                        // The stock is cast to int before the comparison. For example, 10
                        // requested with st_Stan 7.9 gives Min(7, 10) = 7.
                        productQuantity = Math.Min((int)positionDto.st_Stan, position.Quantity);
                        if (productQuantity > 0)
                        {
                            // Dodaj returns an untyped object, which is cast to SuPozycja so that
                            // IloscJm can be set.
                            var newPosition = scope.Track((SuPozycja)documentPositions.Dodaj(position.ProductId));
                            newPosition.IloscJm = productQuantity;
                            addedPosition = newPosition;
                        }
                    }

                    // Exactly one row is added per input position, in input order, whether or not
                    // a document line was created.
                    var positionResult = new CreateMmDocumentPositionResult
                    {
                        ProductQuantityToMove = position.Quantity,
                        ProductQuantityMoved = productQuantity,
                        ProductReference = position.ProductId.ToString(),
                        SourceWarehouseReference = documentData.SourceWarehouseSymbol
                    };
                    createDocumentResult.CreateDocumentPositionsResult.Add(positionResult);
                    if (addedPosition != null) addedPositions.Add((positionResult, addedPosition));
                }

                document.Uwagi = documentData.Comment;

                // This return skips saving, numbering and Zamknij, so DocumentNumber is left
                // unset.
                if (createDocumentResult.CreateDocumentPositionsResult.All(p => p.ProductQuantityMoved == 0))
                    return;

                try
                {
                    document.Zapisz();
                }
                catch (Exception)
                {
                    // Any save exception leads here. Retrying is attempted only when Navireo lists
                    // missing positions. If the second Zapisz fails, that exception propagates.
                    var braki = scope.Track(document.PozycjeBrakujace);
                    if (braki != null && braki.Liczba > 0)
                    {
                        // Reservations are ignored while the quantities on positions are reduced.
                        // The per-position results then take the trimmed quantities.
                        braki.PomijanieRezerwacji = true;
                        braki.ZmniejszIlosciNaPozycjach();
                        foreach (var (movedResult, movedPosition) in addedPositions)
                        {
                            movedResult.ProductQuantityMoved = Convert.ToInt32(movedPosition.IloscJm);
                        }
                        document.Zapisz();
                    }
                    else
                    {
                        // A bare throw rethrows the original exception with its stack trace.
                        throw;
                    }
                }

                // A save that does not throw still counts as a failure if it yields an empty
                // number.
                createDocumentResult.DocumentNumber = document.NumerPelny.ToString();
                if (string.IsNullOrEmpty(createDocumentResult.DocumentNumber))
                {
                    throw new Exception("Navireo did not throw error while saving document but document has no number");
                }
                // The document is closed only after a successful save that produced a number.
                document.Zamknij();
            },
            $"Create MM document from warehouse {documentData.SourceWarehouseSymbol} to {documentData.DestinationWarehouseSymbol}, positions: {documentData.Positions.Count}");

        return createDocumentResult;
    }
}
