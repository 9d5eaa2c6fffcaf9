/*
 * Holds one flattened row of the purchase query: a stock document's header, its counterparty and
 * warehouse, and a single position with its product, so a document appears once per position.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Purchase.Purchase.Models;

public class PurchaseWithStockItemDbModel
{
    public int dok_Id { get; set; }

    public SubiektDocumentType dok_Typ { get; set; }

    public string dok_NrPelny { get; set; }

    public string dok_Uwagi { get; set; }

    public int dok_PlatnikId { get; set; }

    public string kh_Symbol { get; set; }

    public string adr_NazwaPelna { get; set; }

    public string mag_Symbol { get; set; }

    public string mag_Nazwa { get; set; }

    public int ob_TowId { get; set; }

    public string tw_Symbol { get; set; }

    public string tw_PodstKodKresk { get; set; }

    public decimal ob_IloscMag { get; set; }

    /// <summary>
    /// Filled from the product's type, or reported as a plain product when a product set carries
    /// the configured own-field value.
    /// </summary>
    public SubiektStockItemType StockType { get; set; }
}
