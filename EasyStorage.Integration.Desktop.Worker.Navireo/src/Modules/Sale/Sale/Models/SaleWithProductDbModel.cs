/*
 * Holds one result row of SaleDbService.GetWithProducts. Document, warehouse, party and address
 * fields repeat on every line of the same document, next to that line's product and quantity.
 * Dapper fills properties by matching names, so the ERP column names and query aliases are kept
 * exactly as written.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Sale.Sale.Models;

public class SaleWithProductDbModel
{
    public string mag_Symbol { get; set; }

    public string mag_Nazwa { get; set; }

    public int dok_Id { get; set; }

    /// <summary>
    /// The query returns the type as a number, and Dapper converts it to the NavireoDocumentType
    /// member with that value.
    /// </summary>
    public NavireoDocumentType dok_Typ { get; set; }

    public string dok_NrPelny { get; set; }

    public string dok_DoDokNrPelny { get; set; }

    public string dok_Wystawil { get; set; }

    public string CustomerCode { get; set; }

    public string ReceiverCode { get; set; }

    public string CustomerName { get; set; }

    public string CustomerCountryIsoCode { get; set; }

    public string CustomerStreet { get; set; }

    public string CustomerStreetNumber { get; set; }

    public string CustomerCity { get; set; }

    public string CustomerPostCode { get; set; }

    public string CustomerTaxId { get; set; }

    public string ShippingName { get; set; }

    public string ShippingCountryIsoCode { get; set; }

    public string ShippingStreet { get; set; }

    public string ShippingCity { get; set; }

    public string ShippingPostCode { get; set; }

    public string ShippingTaxId { get; set; }

    public string ob_TowId { get; set; }

    public string tw_Symbol { get; set; }

    public int ob_IloscMag { get; set; }

    public string tw_PodstKodKresk { get; set; }

    public DateTime dok_DataMag { get; set; }

    public string dok_Uwagi { get; set; }
}
