/*
 * Reads, in one query, the warehouses whose symbols appear in a caller's list and returns them as
 * models with id, symbol and name.
 */
using Dapper;
using Microsoft.Data.SqlClient;

using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Models;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Services
{
    public class SubiektWarehouseDictionaryService : ISubiektWarehouseDictionaryService
    {
        public List<SubiektWarehouseModel> GetSubiektWarehouses(string connectionString, List<string> warehousesSymbols)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // Dapper expands the list parameter into one SQL parameter per symbol. Symbols
                // with no warehouse are simply absent, so the result can be shorter than the list.
                return connection
                    .Query<SubiektWarehouseModel>(@"
                                        select mag_Id
                                            ,mag_Symbol
                                            ,mag_Nazwa
                                        from [dbo].[sl_Magazyn]
                                        where [mag_Symbol] in @warehousesSymbols",
                new
                {
                    warehousesSymbols = warehousesSymbols
                })
                .ToList();
            }
        }
    }
}
