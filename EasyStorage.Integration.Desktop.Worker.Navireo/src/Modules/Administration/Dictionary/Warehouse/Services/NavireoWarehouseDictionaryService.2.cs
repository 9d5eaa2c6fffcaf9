/*
 * Reads warehouse rows from sl_Magazyn by symbol with Dapper: one row for a single symbol, or
 * every matching row for a list. Each call opens its own connection.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Services;

public class NavireoWarehouseDictionaryService : INavireoWarehouseDictionaryService
{
    public NavireoWarehouseModel GetNavireoWarehouse(string connectionString, string warehouseSymbol)
    {
        using var conn = new SqlConnection(connectionString);

        const string sql = @"
                                        select top 1 
                                            mag_Id
                                            ,mag_Symbol
                                            ,mag_Nazwa
                                        from [dbo].[sl_Magazyn]
                                        where [mag_Symbol] = @warehouseSymbol";

        // Returns null when no warehouse has the symbol; top 1 keeps a single row if a symbol
        // repeats.
        return conn.QueryFirstOrDefault<NavireoWarehouseModel>(sql, new { warehouseSymbol = warehouseSymbol });
    }

    public List<NavireoWarehouseModel> GetNavireoWarehouses(string connectionString, List<string> warehousesSymbols)
    {
        using var conn = new SqlConnection(connectionString);

        const string sql = @"
                                        select mag_Id
                                            ,mag_Symbol
                                            ,mag_Nazwa
                                        from [dbo].[sl_Magazyn]
                                        where [mag_Symbol] in @warehousesSymbols";

        // Dapper expands the list into one parameter per item for the IN clause. Symbols with no
        // warehouse are absent from the result, so it can be shorter than the input, and its order
        // follows the database rather than the list.
        return conn.Query<NavireoWarehouseModel>(sql, new { warehousesSymbols = warehousesSymbols }).ToList();
    }
}
