/*
 * Exports stock items as import entities, either one item or a list, each driven by its own
 * settings.
 */
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Navireo;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Export
{
    public interface IProductExportService
    {
        Task<IImportEntity<StockItemImportEntityReference>?> ExportProduct(NavireoGetStockItemForExportSettings settings);
        Task<List<IImportEntity<StockItemImportEntityReference>>> ExportProducts(NavireoGetStockItemsForExportSettings settings);
    }
}
