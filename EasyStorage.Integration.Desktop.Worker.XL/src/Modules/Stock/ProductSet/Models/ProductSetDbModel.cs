/*
 * Holds one row of the product set query: the set's card fields, repeated for each of its
 * components, plus that component's card id, quantity and stock item type.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.ProductSet.Models
{
    public class ProductSetDbModel
    {
        public int Twr_GIDNumer { get; set; }
        public string? Twr_Kod { get; set; }
        public string? Twr_Nazwa { get; set; }
        public string? Twr_Ean { get; set; }
        public int Component_ReE_TwrNumer { get; set; }
        public double Component_ReE_Ilosc { get; set; }
        public StockItemTypeEnum Component_Twr_Typ { get; set; }
    }
}
