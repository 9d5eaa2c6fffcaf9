/*
 * Contract for paged product reads with additional barcodes, using skip and take plus optional
 * start-from or exact product ids. It also reads stock for a list of product ids and gives the
 * product types selected for import.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Services.Db;

public interface IProductDbService
{
    Task<List<ProductWithAdditionalBarcodeDbModel>> Get(string connectionString, int skip, int take,
        int? importFromProductId, int? exactProductId);

    Task<List<ProductStockModel>> GetProductStock(string connectionString, List<int> productsIds);

    List<NavireoProductType> GetProductTypesToImport();
}
