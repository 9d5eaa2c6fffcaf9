/*
 * Row shape for warehouses read from sl_Magazyn: id, symbol and name.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Dictionary.Warehouse.Models;

public class NavireoWarehouseModel
{
    public int mag_Id { get; set; }
    public string mag_Symbol { get; set; }
    public string mag_Nazwa { get; set; }
}
