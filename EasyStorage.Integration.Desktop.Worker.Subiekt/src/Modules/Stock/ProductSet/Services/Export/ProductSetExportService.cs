using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Integration.Common.Modules.Stock.ProductSet;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Models;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Services.Export;

/// <summary>
/// Turns the product set rows (one per component) into import entities. Product components come
/// through the product export, set components through this export again, one nested set at a time
/// with the sets above it, so a set that holds itself, directly or further down, is caught instead
/// of followed. A set that fails becomes an error entity; the rest of the page is still exported.
/// </summary>
public class ProductSetExportService
{
    private readonly ProductSetDbService _productSetDbService;
    private readonly ProductExportService _productExportService;

    public ProductSetExportService(ProductSetDbService productSetDbService, ProductExportService productExportService)
    {
        _productSetDbService = productSetDbService;
        _productExportService = productExportService;
    }

    public async Task<IEnumerable<IImportEntity<StockItemImportEntityReference>>> ExportProductSets(
        string connectionString,
        int pageNumber,
        int pageSize,
        int lastImportedProductSetId,
        string wmsProductSetAsProductOwnFieldName,
        string wmsProductSetAsProductOwnFieldValue,
        string productCommentOwnFieldName,
        int? exactProductSetId,
        string wmsProductWidthOwnFieldName,
        string wmsProductHeightOwnFieldName,
        string wmsProductDepthOwnFieldName,
        int? defaultSizeMeasurementUnitId)
    {
        return await Export(pageNumber * pageSize, pageSize, lastImportedProductSetId,
            exactProductSetId.HasValue ? new List<int> { exactProductSetId.Value } : null, new HashSet<int>());

        async Task<List<IImportEntity<StockItemImportEntityReference>>> Export(int skip, int take, int importFromProductSetId,
            List<int> exactProductSetIds, HashSet<int> parentProductSetIds)
        {
            var rows = await _productSetDbService.Get(connectionString, skip, take, importFromProductSetId,
                wmsProductSetAsProductOwnFieldName, wmsProductSetAsProductOwnFieldValue, exactProductSetIds);
            var productSets = rows.GroupBy(p => new { p.tw_Id, p.tw_Symbol, p.tw_Nazwa, p.tw_PodstKodKresk }).ToList();

            var components = new List<IImportEntity<StockItemImportEntityReference>>();

            var productIds = rows.Where(p => p.Component_tw_rodzaj == SubiektStockItemType.Product)
                .Select(p => p.Component_tw_Id).Distinct().ToList();
            if (productIds.Any())
            {
                // The product rows come one per barcode, so the page is not limited to the number of ids.
                components.AddRange(await _productExportService.ExportProducts(connectionString, 0, int.MaxValue, 0,
                    wmsProductSetAsProductOwnFieldName, wmsProductSetAsProductOwnFieldValue, productCommentOwnFieldName,
                    productIds, wmsProductWidthOwnFieldName, wmsProductHeightOwnFieldName, wmsProductDepthOwnFieldName,
                    defaultSizeMeasurementUnitId));
            }

            var nestedProductSetIds = productSets
                .SelectMany(s => s.Where(c => c.Component_tw_rodzaj == SubiektStockItemType.ProductSet && !IsInItsOwnPath(s.Key.tw_Id, c, parentProductSetIds))
                    .Select(c => (c.Component_tw_Id, ParentId: s.Key.tw_Id)))
                .GroupBy(c => c.Component_tw_Id);
            foreach (var nestedProductSet in nestedProductSetIds)
            {
                var path = new HashSet<int>(parentProductSetIds.Concat(nestedProductSet.Select(c => c.ParentId)));
                components.AddRange((await Export(0, 1, 0, new List<int> { nestedProductSet.Key }, path))
                    .Where(e => e is not ImportEntityError<StockItemImportEntityReference, IProductSetImport>));
            }

            return productSets.Select(productSet =>
            {
                var reference = new StockItemImportEntityReference(productSet.Key.tw_Id.ToString(), productSet.Key.tw_PodstKodKresk, productSet.Key.tw_Symbol);
                try
                {
                    if (productSet.Any(c => c.Component_tw_rodzaj == SubiektStockItemType.ProductSet && IsInItsOwnPath(productSet.Key.tw_Id, c, parentProductSetIds)))
                    {
                        throw new ExternalIntegrationProductSetIsComponentOfItselfException(productSet.Key.tw_Id);
                    }

                    // Quantities go to the import as whole numbers.
                    if (productSet.Any(c => c.Component_kpl_Liczba % 1 != 0))
                    {
                        throw new ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException(productSet.Key.tw_Id);
                    }

                    // A component of another kind (a service, a fee...), a blocked one, one missing from
                    // the database or a nested set that failed is not there, and the set is not exported
                    // without it.
                    var setComponents = productSet
                        .Select(c => (Row: c, Entity: components.FirstOrDefault(e => e.Reference.Reference == c.Component_tw_Id.ToString())))
                        .ToList();
                    if (setComponents.Any(c => c.Entity == null))
                    {
                        throw new ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException(productSet.Key.tw_Id);
                    }

                    return (IImportEntity<StockItemImportEntityReference>)new ImportEntity<StockItemImportEntityReference, IProductSetImport>(reference,
                        new ProductSetImport(productSet.Key.tw_Id.ToString(), productSet.Key.tw_Nazwa, productSet.Key.tw_Symbol, productSet.Key.tw_PodstKodKresk,
                            setComponents.Select(c => (IProductSetComponentImport)new ProductSetComponentImport(c.Entity, (int)c.Row.Component_kpl_Liczba)).ToList()));
                }
                catch (Exception e)
                {
                    return new ImportEntityError<StockItemImportEntityReference, IProductSetImport>(reference, e);
                }
            }).ToList();
        }
    }

    private static bool IsInItsOwnPath(int productSetId, ProductSetDbModel component, HashSet<int> parentProductSetIds)
    {
        return component.Component_tw_Id == productSetId || parentProductSetIds.Contains(component.Component_tw_Id);
    }
}
