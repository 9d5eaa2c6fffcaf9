/*
 * Builds one page of stock items for import from XL by merging products and product sets into a
 * single list. The two settings flags decide which export services run. Both services get the same
 * connection string, page number, page size and set-as-product attribute name and value, and each
 * also gets its own last imported id, last update time and exact id. Product items come first,
 * then set items. With both flags off the list is empty.
 */
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Services.Export;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.ProductSet.Services.Export;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Services.Export;

public class StockExportService
{
    private readonly ProductExportService _productExportService;

    private readonly ProductSetExportService _productSetExportService;

    public StockExportService(
        ProductExportService productExportService,
        ProductSetExportService productSetExportService)
    {
        _productExportService = productExportService;
        _productSetExportService = productSetExportService;
    }

    public async Task<List<IImportEntity<StockItemImportEntityReference>>> ExportStock(
        XLGetStockItemsForExportSettings settings)
    {
        var result = new List<IImportEntity<StockItemImportEntityReference>>();

        if (settings.ExportProducts)
        {
            // ExactProductId is wrapped in a one-element list when it has a value and sent as null
            // otherwise, while ExactProductSetId goes to the set export as it is.
            result.AddRange(await _productExportService.ExportProducts(
                settings.ConnectionString,
                settings.PageNumber,
                settings.PageSize,
                settings.LastImportedProductId,
                settings.WmsProductSetAsProductAttributeName,
                settings.WmsProductSetAsProductAttributeValue,
                settings.LastProductImportWithUpdateDateTime,
                settings.ExactProductId.HasValue ? [settings.ExactProductId.Value] : null));
        }

        if (settings.ExportProductsSets)
        {
            result.AddRange(await _productSetExportService.ExportProductSets(
                settings.ConnectionString,
                settings.PageNumber,
                settings.PageSize,
                settings.LastImportedProductSetId,
                settings.WmsProductSetAsProductAttributeName,
                settings.WmsProductSetAsProductAttributeValue,
                settings.LastProductSetImportWithUpdateDateTime,
                settings.ExactProductSetId));
        }

        return result;
    }
}
