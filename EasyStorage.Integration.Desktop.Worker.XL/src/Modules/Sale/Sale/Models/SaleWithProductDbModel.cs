/*
 * Flat row shape that Dapper fills from export queries, with one instance per document line.
 * Header, warehouse and customer values therefore repeat on every line of the same document.
 * Invoice, shipping and one-time shipping customers each get their own group of address fields,
 * and property names must match the query's column aliases to be mapped.
 */
using System;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;

public class SaleWithProductDbModel
{
    public string WarehouseSymbol { get; set; }

    public string WarehouseName { get; set; }

    public int DocumentId { get; set; }

    public string DocumentNumber { get; set; }

    public int RelatedDocumentId { get; set; }

    public XlEntityTypeEnum DocumentType { get; set; }

    public string RelatedDocumentNumber { get; set; }

    public string ResponsiblePerson { get; set; }

    public string InvoiceCustomerCode { get; set; }

    public string InvoiceCustomerName { get; set; }

    public string InvoiceCustomerCountry { get; set; }

    /// <summary>
    /// The complaint export fills this with the same Knt_Kraj value as the country field, not with
    /// a separately looked-up code.
    /// </summary>
    public string InvoiceCustomerCountryIsoCode { get; set; }

    public string InvoiceCustomerStreet { get; set; }

    public string InvoiceCustomerStreetNumber { get; set; }

    public string InvoiceCustomerCity { get; set; }

    public string InvoiceCustomerPostCode { get; set; }

    public string InvoiceCustomerTaxId { get; set; }

    public string ShippingCustomerCode { get; set; }

    public string ShippingCustomerName { get; set; }

    public string ShippingCustomerCountry { get; set; }

    public string ShippingCustomerCountryIsoCode { get; set; }

    public string ShippingCustomerStreet { get; set; }

    public string ShippingCustomerStreetNumber { get; set; }

    public string ShippingCustomerCity { get; set; }

    public string ShippingCustomerPostCode { get; set; }

    public string ShippingCustomerTaxId { get; set; }

    public string OneTimeShippingCustomerCode { get; set; }

    public string OneTimeShippingCustomerName { get; set; }

    public string OneTimeShippingCustomerPhoneNumber { get; set; }

    public string OneTimeShippingCustomerEmail { get; set; }

    public string OneTimeShippingCustomerCountry { get; set; }

    public string OneTimeShippingCustomerCountryIsoCode { get; set; }

    public string OneTimeShippingCustomerStreet { get; set; }

    public string OneTimeShippingCustomerStreetNumber { get; set; }

    public string OneTimeShippingCustomerCity { get; set; }

    public string OneTimeShippingCustomerPickupPointId { get; set; }

    public string OneTimeShippingCustomerPostCode { get; set; }

    public string OneTimeShippingCustomerTaxId { get; set; }

    public string ProductGid { get; set; }

    public string ProductCode { get; set; }

    /// <summary>
    /// Whole units only: the complaint query rounds the line quantity to zero decimals before
    /// casting, so 2.5 arrives as 3.
    /// </summary>
    public int Quantity { get; set; }

    public string ProductBarcode { get; set; }

    /// <summary>
    /// The complaint query converts this from the XL timestamp column through cdn.TSToDate.
    /// </summary>
    public DateTime CreateDate { get; set; }

    public string Comment { get; set; }

    /// <summary>
    /// Together with ProductLineNo, this identifies the source line; the complaint query fills the
    /// pair from RLE_RLNId and RLE_Pozycja.
    /// </summary>
    public int ProductLineDocumentId { get; set; }

    public int ProductLineNo { get; set; }

    public string ShippingType { get; set; }

    /// <summary>
    /// The complaint query sets 2 only for products of Twr_Typ 2 that lack the configured
    /// product-set attribute value, and 1 otherwise.
    /// </summary>
    public StockItemTypeEnum StockItemType { get; set; }

    public string PaymentType1 { get; set; }

    public string PaymentType2 { get; set; }

    public string DeliveryMethod { get; set; }

    public decimal? AmountValue { get; set; }

    public string AmountCurrency { get; set; }
}
