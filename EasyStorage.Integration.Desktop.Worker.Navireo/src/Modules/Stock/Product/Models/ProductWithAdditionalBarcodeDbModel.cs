/*
 * Carries one row of settable values and has no behavior; the non-nullable strings start as null!
 * and must be filled before they are read.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;

public class ProductWithAdditionalBarcodeDbModel
{
    public int tw_Id { get; set; }
    public string tw_Symbol { get; set; } = null!;
    public string tw_Nazwa { get; set; } = null!;
    public string tw_PodstKodKresk { get; set; } = null!;
    public string kk_Kod { get; set; } = null!;
    public string? tw_Opis { get; set; }
    /// <summary>
    /// These are nullable, so null is a valid value, and the null! initializer leaves them null.
    /// </summary>
    public string? kh_Symbol { get; set; } = null!;
    public string? adr_NazwaPelna { get; set; } = null!;
    public decimal tw_Masa { get; set; }
    public string tw_JednMiary { get; set; } = null!;
    public int? grt_Id { get; set; }
    public string? grt_Nazwa { get; set; } = null!;
}
