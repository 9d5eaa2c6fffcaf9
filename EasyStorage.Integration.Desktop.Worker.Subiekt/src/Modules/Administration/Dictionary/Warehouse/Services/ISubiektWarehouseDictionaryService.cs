/*
 * Contract for reading the warehouse rows whose symbols are in a given list, from the database at
 * the connection string.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Models;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Services
{
    public interface ISubiektWarehouseDictionaryService
    {
        List<SubiektWarehouseModel> GetSubiektWarehouses(string connectionString, List<string> warehousesSymbols);
    }
}
