/*
 * Pages products with extra barcodes by skip and take, optionally starting from a product id or
 * limited to one exact product. It also lists importable product types and reads stock for given
 * ids.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db
{
    public interface IProductDbService
    {
        Task<List<ProductWithAdditionalBarcodeDbModel>> Get(string connectionString, int skip, int take, int? importFromProductId, int? importExactProductId);
        List<NavireoProductType> GetProductTypesToImport();
        Task<List<ProductStockModel>> GetProductStock(string connectionString, List<int> productsIds);
    }
}
