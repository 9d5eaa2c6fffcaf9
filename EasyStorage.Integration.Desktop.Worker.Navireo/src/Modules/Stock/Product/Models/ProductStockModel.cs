/*
 * Carries one row of three values as settable properties and has no behavior of its own.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;

public class ProductStockModel
{
    public int st_TowId { get; set; }
    public decimal st_Stan { get; set; }
    public string mag_Symbol { get; set; } = null!;
}
