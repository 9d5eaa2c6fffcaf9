/*
 * Holds one warehouse row: its GID number and its code.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Warehouse.Models;

public class XLWarehouseModel
{
    public int MAG_GIDNumer { get; set; }
    public string MAG_Kod { get; set; }
}
