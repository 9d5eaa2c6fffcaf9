/*
 * Row shape for sl_Magazyn reads; the property names match the selected columns, so Dapper fills
 * them by name.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Dictionary.Warehouse.Models
{
    public class SubiektWarehouseModel
    {
        public int mag_Id { get; set; }
        public string mag_Symbol { get; set; } = null!;
        public string mag_Nazwa { get; set; } = null!;
    }
}
