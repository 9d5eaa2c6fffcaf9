/*
 * Holds one row read about a product, its extra barcode, a contractor, gross weight, units and
 * product group, with one property per column; every field is a settable value, with no logic.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Stock.Product.Models
{
    public class ProductWithAdditionalBarcodeDbModel
    {
        public int Twr_GIDNumer { get; set; }

        public string Twr_Kod { get; set; }

        public string Twr_Ean { get; set; }

        public string Twr_Nazwa { get; set; }

        public string TwK_Kod { get; set; }

        public string TwO_Opis { get; set; }

        public string Knt_Akronim { get; set; }

        public string Knt_Nazwa1 { get; set; }

        public string Knt_Nazwa2 { get; set; }

        public string Knt_Nazwa3 { get; set; }

        public decimal Twr_WagaBrutto { get; set; }

        public string Twr_WJmBrutto { get; set; }

        public string Twr_Jm { get; set; }

        public string TwG_Kod { get; set; }

        public string TwG_Nazwa { get; set; }
    }
}
