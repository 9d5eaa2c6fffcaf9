/*
 * Turns raw product rows from IProductDbService into StockItemImport entities. ExportProducts
 * converts the page number and size into skip and take. It then folds the several rows a product
 * gets from its barcode join into one entity. ExportProduct reuses it with an exact product id and
 * a page of one.
 */
using EasyStorage.Common.Modules.Stock.Product;
using EasyStorage.Integration.Common.Modules.Stock.Product;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Navireo;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Export;

public class ProductExportService(IProductDbService productDbService) : IProductExportService
{
    private readonly IProductDbService _productDbService = productDbService;

    public async Task<IImportEntity<StockItemImportEntityReference>?> ExportProduct(NavireoGetStockItemForExportSettings settings)
    {
        // Page 0 of size 1 gives skip 0 and take 1, so at most one product comes back.
        // FirstOrDefault yields null when the id is not found or is filtered out as blocked or of
        // another type.
        var stockItemsToExport = await ExportProducts(new NavireoGetStockItemsForExportSettings
        {
            ConnectionString = settings.ConnectionString,
            ExactProductId = settings.ProductId,
            PageNumber = 0,
            PageSize = 1
        });

        return stockItemsToExport.FirstOrDefault();
    }

    public async Task<List<IImportEntity<StockItemImportEntityReference>>> ExportProducts(NavireoGetStockItemsForExportSettings settings)
    {
        // Skip is PageNumber * PageSize; for example, page 2 of size 100 skips 200 products. When
        // ExactProductId is null, LastImportedProductId must be set.
        var products = await _productDbService.Get(settings.ConnectionString, skip: settings.PageNumber * settings.PageSize, take: settings.PageSize, importFromProductId: settings.LastImportedProductId, importExactProductId: settings.ExactProductId);

        // Grouping on every column except kk_Kod merges a product's barcode rows. A product
        // without barcodes has one row with a null kk_Kod, which the filter below drops, leaving
        // an empty array.
        return products
            .GroupBy(p => new
            {
                p.tw_Id,
                p.tw_Symbol,
                p.tw_Nazwa,
                p.tw_PodstKodKresk,
                p.tw_Opis,
                p.kh_Symbol,
                p.adr_NazwaPelna,
                p.tw_Masa,
                p.tw_JednMiary,
                p.grt_Id,
                p.grt_Nazwa
            }).ToList()
            .Select(p => new StockItemImport(
                p.Key.tw_Id,
                p.Key.tw_Symbol,
                p.Key.tw_Nazwa,
                p.Key.tw_PodstKodKresk,
                p.Key.tw_Opis,
                p.Key.kh_Symbol,
                p.Key.adr_NazwaPelna,
                p.Key.tw_Masa,
                p.Key.tw_JednMiary,
                p.Key.grt_Id,
                p.Key.grt_Nazwa,
                AdditionalBarcode: p.Where(b => !string.IsNullOrEmpty(b.kk_Kod))
                    .Select(b => new ProductAdditionalBarcodeImport(b.kk_Kod, null))
                    .ToArray()) as IImportEntity<StockItemImportEntityReference>).ToList();
    }
}
