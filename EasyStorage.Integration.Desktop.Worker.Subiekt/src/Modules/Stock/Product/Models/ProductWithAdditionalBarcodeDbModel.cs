/*
 * Flat row model that carries product columns together with an extra code column, kk_Kod, so one
 * product can appear once per extra code.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Models;

public class ProductWithAdditionalBarcodeDbModel
{
    public int tw_Id { get; set; }
    public string tw_Symbol { get; set; }
    public string tw_Nazwa { get; set; }
    public string tw_PodstKodKresk { get; set; }
    public string kk_Kod { get; set; }
    public string tw_Opis { get; set; }
    public string kh_Symbol { get; set; }
    public string adr_NazwaPelna { get; set; }
    public decimal tw_Masa { get; set; }
    public string tw_JednMiary { get; set; }
    /// <summary>
    /// Nullable so that a row with no value in this column still maps without failing.
    /// </summary>
    public int? grt_Id { get; set; }
    public string grt_Nazwa { get; set; }
    public string product_Comment { get; set; }
    public string product_Width { get; set; }
    public string product_Height { get; set; }
    public string product_Depth { get; set; }
}
