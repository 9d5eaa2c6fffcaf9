/*
 * Looks up warehouses by code in the ERP database. Dapper expands the list parameter into the IN
 * clause; codes with no match are simply absent from the result, so callers must check for missing
 * entries.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Services;

public class WarehouseService : IWarehouseService
{
    public List<XLWarehouseModel> GetWarehouses(string connectionString, List<string> warehouseSymbols)
    {
        using var connection = new SqlConnection(connectionString);
        return connection.Query<XLWarehouseModel>(@"
                                            select MAG_GIDNumer, MAG_Kod
                                            from [CDN].[Magazyny]
                                            where MAG_Kod in @warehouseSymbols",
            new { warehouseSymbols }).ToList();
    }
}
