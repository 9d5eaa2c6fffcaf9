/*
 * Turns product-set rows read from the database into import entities, each listing its component
 * stock items with whole-number quantities. Rows arrive one per component and are grouped per set.
 * Components that are themselves sets are exported by a recursive call of the same method, and
 * product components go through the product export service. Both results are merged into one list,
 * and each set draws its components from that list. Ancestor ids passed down the recursion let a
 * set that contains itself, directly or through its parents, be reported as a loop instead of
 * being exported again.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Export;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.ProductSet.Services.Db;
using EasyStorage.Integration.Common.Modules.Stock.ProductSet;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.ProductSet.Services.Export
{
    public class ProductSetExportService
    {
        private readonly ProductExportService _productExportService;
        private readonly ProductSetDbService _productSetDbService;

        public ProductSetExportService(ProductExportService productExportService, ProductSetDbService productSetDbService)
        {
            _productExportService = productExportService;
            _productSetDbService = productSetDbService;
        }

        /// <summary>
        /// A single exact set id becomes a one-item list, while null passes no id list on to the
        /// read.
        /// </summary>
        public async Task<IEnumerable<IImportEntity<StockItemImportEntityReference>>> ExportProductSets(string connectionString, int pageNumber, int pageSize,
            int lastImportedProductSetId, string wmsProductSetAsProductAttributeName, string wmsProductSetAsProductAttributeValue,
            DateTime lastProductSetImportUpdateDateTime, int? exactProductSetId)
        {
            return await ExportInternal(connectionString, pageNumber, pageSize, lastImportedProductSetId, wmsProductSetAsProductAttributeName,
                wmsProductSetAsProductAttributeValue, lastProductSetImportUpdateDateTime, exactProductSetId == null ? null : new List<int> { exactProductSetId.Value });
        }

        private async Task<IEnumerable<IImportEntity<StockItemImportEntityReference>>> ExportInternal(string connectionString, int pageNumber, int pageSize,
            int lastImportedProductSetId, string wmsProductSetAsProductAttributeName, string wmsProductSetAsProductAttributeValue,
            DateTime lastImportWithUpdateDateTime, List<int> exactProductSetIds, Dictionary<int, HashSet<int>> ancestorIds = null)
        {
            // The second argument is a row offset derived from the page: page 2 with size 50
            // passes 100.
            var productSetsDbModels = await _productSetDbService.Get(connectionString, pageNumber * pageSize, pageSize,
            lastImportedProductSetId, wmsProductSetAsProductAttributeName, wmsProductSetAsProductAttributeValue, lastImportWithUpdateDateTime, exactProductSetIds);

            // Each row carries one component, so grouping by the set's id, code, name and EAN
            // gives one group per set whose rows are its components.
            var groupedProductSets = productSetsDbModels.GroupBy(p => new { p.Twr_GIDNumer, p.Twr_Kod, p.Twr_Nazwa, p.Twr_Ean }).ToList();

            // Starts empty. It is replaced by the nested set export and then extended in place by
            // the product export, and it is the single pool every set picks its components from.
            List<IImportEntity<StockItemImportEntityReference>> productSetsComponents = Enumerable.Empty<IImportEntity<StockItemImportEntityReference>>().ToList();

            // Holds every set-type component row, duplicates included; it only decides whether
            // loop handling runs and sizes the nested read.
            var productSetsIds = groupedProductSets.SelectMany(p => p.Where(ps => ps.Component_Twr_Typ == StockItemTypeEnum.ProductSet).Select(ps => ps.Component_ReE_TwrNumer)).ToList();
            IEnumerable<int> productSetsInTheirOwnComponents = Enumerable.Empty<int>().ToList();

            if (productSetsIds.Any())
            {
                // Eksport komponentów podzestawów
                // A nested call gets the ancestors of each of its sets from the call above it.
                ancestorIds ??= new Dictionary<int, HashSet<int>>();
                // A component closes a loop when it is the set itself or one of the set's ancestors.
                bool ClosesLoop(int productSetId, int componentId) =>
                    componentId == productSetId || (ancestorIds.TryGetValue(productSetId, out var a) && a.Contains(componentId));
                // For example, if set 1 contains set 2 and set 2 contains set 1, the top call
                // passes {2: {1}} down; in the nested call set 2's component 1 is among its
                // ancestors, so set 2 is flagged here and later becomes a loop error.
                productSetsInTheirOwnComponents = groupedProductSets.Where(p => p.Any(pc => ClosesLoop(p.Key.Twr_GIDNumer, pc.Component_ReE_TwrNumer)))
                    .Select(p => p.Key.Twr_GIDNumer).ToList();
                // Maps each nested set id to its parent's own ancestors plus the parent. When one
                // child sits in several parents the sets are merged, so the nested call sees every
                // path it was reached by.
                var componentAncestorIds = groupedProductSets.SelectMany(p => p.Where(ps => ps.Component_Twr_Typ == StockItemTypeEnum.ProductSet)
                    .Select(ps => new { Child = ps.Component_ReE_TwrNumer, Ancestors = (ancestorIds.TryGetValue(p.Key.Twr_GIDNumer, out var a) ? a : Enumerable.Empty<int>()).Append(p.Key.Twr_GIDNumer) }))
                    .GroupBy(x => x.Child).ToDictionary(g => g.Key, g => g.SelectMany(x => x.Ancestors).ToHashSet());
                // A component that closes a loop is not exported again; with none left there is no nested
                // call, as an empty id list would read a plain page instead.
                var nestedProductSetsIds = groupedProductSets.SelectMany(p => p.Where(ps => ps.Component_Twr_Typ == StockItemTypeEnum.ProductSet
                        && !ClosesLoop(p.Key.Twr_GIDNumer, ps.Component_ReE_TwrNumer))
                    .Select(ps => ps.Component_ReE_TwrNumer)).Except(productSetsInTheirOwnComponents).ToList();
                if (nestedProductSetsIds.Any())
                {
                    // Paging restarts at page 0 with a last-imported id of 0, and the page size is
                    // the number of set-type component rows, so the caller's paging is not carried
                    // down; the attribute and date filters pass on unchanged.
                    var exportedPSComponents = await ExportInternal(connectionString, pageNumber: 0,
                        pageSize: productSetsIds.Count,
                        lastImportedProductSetId: 0,
                        wmsProductSetAsProductAttributeName: wmsProductSetAsProductAttributeName,
                        wmsProductSetAsProductAttributeValue: wmsProductSetAsProductAttributeValue,
                        lastImportWithUpdateDateTime: lastImportWithUpdateDateTime,
                        exactProductSetIds: nestedProductSetsIds,
                        ancestorIds: componentAncestorIds
                        );

                    // ToList gives a new list, which the product step below then extends.
                    productSetsComponents = exportedPSComponents.ToList();
                }
            }

            // Product-type component ids are exported in one call whose page size equals their
            // count.
            var productsIds = groupedProductSets.SelectMany(p => p.Where(ps => ps.Component_Twr_Typ == StockItemTypeEnum.Product).Select(ps => ps.Component_ReE_TwrNumer)).ToList();

            if (productsIds.Any())
            {
                // Eksport komponentów produktów
                var productsComponents = productSetsComponents;
                var exportedPComponents = await _productExportService.ExportProducts(connectionString, 0,
                    productsIds.Count,
                    0,
                    wmsProductSetAsProductAttributeName,
                    wmsProductSetAsProductAttributeValue,
                    lastImportWithUpdateDateTime,
                    productsIds);

                // productsComponents is the same list object as productSetsComponents, so this
                // AddRange is what puts product components into the pool read below.
                productsComponents.AddRange(exportedPComponents);
            }

            // Sets with a blank code or name are dropped without producing an error entity.
            return groupedProductSets.Where(p => !String.IsNullOrWhiteSpace(p.Key.Twr_Kod) && !String.IsNullOrWhiteSpace(p.Key.Twr_Nazwa)).Select(p =>
            {
                try
                {
                    // Picks pool entries whose reference, parsed as an int, is one of this set's
                    // component ids; a non-numeric reference throws and is caught below as an
                    // error for this set.
                    var productSetsComponentsToAdd = productSetsComponents.Where(psp => p.Select(ps => ps.Component_ReE_TwrNumer).Contains(int.Parse(psp.Reference.Reference))).ToList();

                    if (productSetsInTheirOwnComponents.Any(ps => p.Key.Twr_GIDNumer == ps))
                    {
                        throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.Track_Recursion_Loop);
                    }

                    // One matched entity per component row is required: a set with 3 component
                    // rows of which only 2 were found in the pool fails here.
                    if (p.Count() != productSetsComponentsToAdd.Count())
                    {
                        throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.Product_Set_Components_Not_Found);
                    }

                    // x % 1 keeps the fraction, so a quantity of 2.5 gives 0.5 and fails while 3.0
                    // gives 0 and passes, which keeps the int cast below exact.
                    if (p.Any(e => e.Component_ReE_Ilosc % 1 > 0))
                    {
                        throw new EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode.Product_Sets_With_Floating_Component_Quantity);
                    }

                    // Every row of a group has the same EAN, since it is part of the grouping key.
                    string ean = p.FirstOrDefault().Twr_Ean;

                    // Each component's quantity comes from the first row with its id, cast to int.
                    return new ImportEntity<StockItemImportEntityReference, IProductSetImport>(
                            new StockItemImportEntityReference(p.Key.Twr_GIDNumer.ToString(), ean, p.Key.Twr_Kod, null),
                            new ProductSetImport(p.Key.Twr_GIDNumer.ToString(), p.Key.Twr_Nazwa, p.Key.Twr_Kod, ean,
                                productSetsComponentsToAdd.Select(psp => new ProductSetComponentImport(psp, (int)p.First(ps => ps.Component_ReE_TwrNumer == int.Parse(psp.Reference.Reference)).Component_ReE_Ilosc)).OfType<IProductSetComponentImport>().ToList())) as IImportEntity<StockItemImportEntityReference>;
                }
                catch (Exception ex)
                {
                    // Any exception, including the checks above, becomes an error entity with the
                    // set's id, EAN and code, so one failing set does not stop the others.
                    return new ImportEntityError<StockItemImportEntityReference, IProductSetImport>(new StockItemImportEntityReference(p.Key?.Twr_GIDNumer.ToString(), p?.FirstOrDefault()?.Twr_Ean, p.Key?.Twr_Kod, null), ex);
                }
            }).ToList();
        }
    }
}
