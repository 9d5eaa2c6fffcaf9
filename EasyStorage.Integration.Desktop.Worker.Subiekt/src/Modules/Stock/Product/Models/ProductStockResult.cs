/*
 * Plain row shape holding an integer id, a decimal amount and a string symbol, filled through
 * public setters.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Models;

public class ProductStockResult
{
    public int st_TowId { get; set; }
    public decimal st_Stan { get; set; }
    public string mag_Symbol { get; set; }
}
