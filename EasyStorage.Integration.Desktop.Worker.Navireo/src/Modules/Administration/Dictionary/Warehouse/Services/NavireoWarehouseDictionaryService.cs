/*
 * Reads warehouses from sl_Magazyn by symbol, either one at a time or as a set. Columns map by
 * name onto NavireoWarehouseModel. Each call uses a fresh connection that is passed to Dapper
 * unopened, and Dapper opens and closes it around the query.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Models;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Services
{
    public class NavireoWarehouseDictionaryService : INavireoWarehouseDictionaryService
    {
        public NavireoWarehouseModel GetNavireoWarehouse(string connectionString, string warehouseSymbol)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                // Yields null when no warehouse has this symbol.
                var data = conn.QueryFirstOrDefault<NavireoWarehouseModel>(@"
                                        select top 1 
                                            mag_Id
                                            ,mag_Symbol
                                            ,mag_Nazwa
                                        from [dbo].[sl_Magazyn]
                                        where [mag_Symbol] = @warehouseSymbol",
                                        new
                                        {
                                            warehouseSymbol = warehouseSymbol,
                                        });

                return data;
            }
        }

        public List<NavireoWarehouseModel> GetNavireoWarehouses(string connectionString, List<string> warehousesSymbols)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                // Dapper expands the list into one parameter per symbol, so three symbols become
                // (@warehousesSymbols1, @warehousesSymbols2, @warehousesSymbols3). An empty list
                // matches no rows. Symbols with no warehouse are simply missing from the result.
                // SQL Server allows at most 2100 parameters per command, which limits the list
                // size.
                var data = conn.Query<NavireoWarehouseModel>(@"
                                        select mag_Id
                                            ,mag_Symbol
                                            ,mag_Nazwa
                                        from [dbo].[sl_Magazyn]
                                        where [mag_Symbol] in @warehousesSymbols",
                                        new
                                        {
                                            warehousesSymbols = warehousesSymbols,
                                        }).ToList();

                return data;
            }
        }
    }
}
