/*
 * Row shape for a warehouse read from sl_Magazyn; Dapper fills it by column name.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Models;

public class SubiektWarehouseModel
{
	public int mag_Id { get; set; }
	public string mag_Symbol { get; set; }
	public string mag_Nazwa { get; set; }
}
