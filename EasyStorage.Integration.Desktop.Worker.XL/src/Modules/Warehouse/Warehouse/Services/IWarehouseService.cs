/*
 * Declares a synchronous lookup that returns warehouse models for the given symbols, using a
 * connection string the caller passes in.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Models;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Services;

public interface IWarehouseService
{
    List<XLWarehouseModel> GetWarehouses(string connectionString, List<string> warehouseSymbols);
}
