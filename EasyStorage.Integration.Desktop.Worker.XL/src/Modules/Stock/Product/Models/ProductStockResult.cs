/*
 * Plain data holder with three settable properties and no logic of its own.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Models
{
    public class ProductStockResult
    {
        public int TwZ_TwrNumer { get; set; }
        public decimal Ilosc { get; set; }
        public string MAG_Kod { get; set; }
    }
}
