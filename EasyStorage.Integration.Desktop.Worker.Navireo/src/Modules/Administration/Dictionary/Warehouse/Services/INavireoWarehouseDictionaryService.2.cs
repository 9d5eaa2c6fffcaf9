/*
 * Contract for resolving warehouses from sl_Magazyn by symbol, either a single symbol or a batch
 * for a list of symbols.
 */
using System.Collections.Generic;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Models;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Services;

public interface INavireoWarehouseDictionaryService
{
    NavireoWarehouseModel GetNavireoWarehouse(string connectionString, string warehouseSymbol);
    List<NavireoWarehouseModel> GetNavireoWarehouses(string connectionString, List<string> warehousesSymbols);
}
