/*
 * Loads the id, symbol and name of each requested warehouse in a single query.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Models;
using Microsoft.Data.SqlClient;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Services;

public class SubiektWarehouseDictionaryService : ISubiektWarehouseDictionaryService
{
	public List<SubiektWarehouseModel> GetSubiektWarehouses(string connectionString, List<string> warehousesSymbols)
	{
		using var connection = new SqlConnection(connectionString);
		// Dapper expands the list into one parameter per symbol for the IN clause. Symbols with no
		// warehouse are absent from the result, and a symbol repeated in the list does not repeat
		// its row.
		return
			connection.Query<SubiektWarehouseModel>(
				$"""
				                        select mag_Id
				                            ,mag_Symbol
				                            ,mag_Nazwa
				                        from [dbo].[sl_Magazyn]
				                        where [mag_Symbol] in @warehousesSymbols
				                        """,
				new { warehousesSymbols })
				.ToList();
	}
}
