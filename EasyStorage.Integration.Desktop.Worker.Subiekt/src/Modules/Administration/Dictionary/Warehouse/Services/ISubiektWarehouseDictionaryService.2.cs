/*
 * Contract for loading the warehouses whose symbols appear in a given list, from a given database.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Models;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Services;

public interface ISubiektWarehouseDictionaryService
{
	List<SubiektWarehouseModel> GetSubiektWarehouses(string connectionString, List<string> warehousesSymbols);
}
