/*
 * Holds one flat row from the sale query that joins a sale with one of its products.
 * SaleExportService groups these rows by Reference. It reads the sale header, customer and
 * warehouse fields from the first row of each group, and it reads the product fields from every
 * row.
 */
namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Sale.Sale.Models;

public class SaleWithProductDbModel
{
    /// <summary>
    /// Grouping key. Rows that share it are exported as one sale.
    /// </summary>
    public string Reference { get; set; }
    public string Number { get; set; }
    public DateTime CreateDate { get; set; }
    public string Comment { get; set; }
    public string WarehouseReference { get; set; }
    public string ShippingCustomerCode { get; set; }
    public string ShippingCustomerName { get; set; }
    public string ShippingCustomerCountryIsoCode { get; set; }
    public string ShippingCustomerStreet { get; set; }
    public string ShippingCustomerCity { get; set; }
    public string ShippingCustomerPostCode { get; set; }
    public string ShippingCustomerTaxId { get; set; }
    /// <summary>
    /// In the export, a null invoice code or name falls back to the shipping value. An empty string
    /// does not fall back, because ?? only replaces null.
    /// </summary>
    public string InvoiceCustomerCode { get; set; }
    public string InvoiceCustomerName { get; set; }
    public string InvoiceCustomerCountryIsoCode { get; set; }
    public string InvoiceCustomerStreet { get; set; }
    public string InvoiceCustomerCity { get; set; }
    public string InvoiceCustomerPostCode { get; set; }
    public string InvoiceCustomerTaxId { get; set; }
    /// <summary>
    /// These product fields and ProductQuantity are the only fields read from every row of a group.
    /// Each row becomes one sale product line.
    /// </summary>
    public string ProductId { get; set; }
    public string ProductCode { get; set; }
    public string ProductBarcode { get; set; }
    public int ProductQuantity { get; set; }
}
