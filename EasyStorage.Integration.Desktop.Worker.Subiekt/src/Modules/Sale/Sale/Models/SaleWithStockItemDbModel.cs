/*
 * Holds one row of the sales query: document header fields, resolved customer and shipping data,
 * and one document line with its product. A document with several lines arrives as several rows
 * that repeat the header. Property names match the SQL columns and aliases so that Dapper fills
 * them by name, and dok_Typ and StockType are read from integer columns into enums.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Sale.Sale.Models;

public class SaleWithStockItemDbModel
{
    // Warehouse
    public string mag_Symbol { get; set; }
    public string mag_Nazwa { get; set; }

    // Order
    public int dok_Id { get; set; }
    public SubiektDocumentType dok_Typ { get; set; }

    public string dok_NrPelny { get; set; }
    public string dok_DoDokNrPelny { get; set; }

    public string dok_Wystawil { get; set; }
    /// <summary>
    /// For MM documents, CustomerCode, ReceiverCode, CustomerName and ShippingName hold the target
    /// warehouse's symbol or name.
    /// </summary>
    public string CustomerCode { get; set; }
    public string CustomerName { get; set; }

    public string CustomerCountryIsoCode { get; set; } 
    public string CustomerStreet { get; set; }
    public string CustomerStreetNumber { get; set; }
    public string CustomerCity { get; set; }
    public string CustomerPostCode { get; set; }
    public string CustomerTaxId { get; set; }
    public string CustomerPhoneNumber { get; set; }
    public string ReceiverCode { get; set; }
    public string ShippingName { get; set; }
    public string ShippingCountryIsoCode { get; set; } 
    public string ShippingStreet { get; set; }
    public string ShippingCity { get; set; }
    public string ShippingPostCode { get; set; }
    public string ShippingTaxId { get; set; }
    public string ShippingPhoneNumber { get; set; }

    // Order position
    public string ob_TowId { get; set; }
    public string tw_Symbol { get; set; }
    public int ob_IloscMag { get; set; }
    public string tw_PodstKodKresk { get; set; }

    public DateTime dok_DataMag { get; set; }

    public string dok_Uwagi { get; set; }

    public SubiektStockItemType StockType { get; set; }
}
