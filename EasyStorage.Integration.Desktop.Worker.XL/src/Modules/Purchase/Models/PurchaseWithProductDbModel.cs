/*
 * Flat row shape for a purchase query: document, warehouse and supplier columns sit beside the
 * columns of one product line, so header values repeat across rows of one document.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;

public class PurchaseWithProductDbModel
{
    // this model is aimed to describe resutl set from query PurchaseWithProductsRetrieveAllResultSQL
    public string? WarehouseSymbol { get; set; }
    public string? WarehouseName { get; set; }
    public int DocumentId { get; set; }
    public string? DocumentNumber { get; set; }
    /// <summary>
    /// Holds the integer document type code as XlEntityTypeEnum, so a PW code reads as DOCUMENT_PW
    /// or its alias DocumentHeaderIncome, both the same value.
    /// </summary>
    public Infrastructure.Enum.XlEntityTypeEnum DocumentType { get; set; }
    public string? SupplierId { get; set; }
    public string? SupplierCode { get; set; }
    public string? SupplierName { get; set; }
    public string? SupplierCountry { get; set; }
    public string? SupplierCountryISOCode { get; set; }
    public string? SupplierStreet { get; set; }
    public string? SupplierCity { get; set; }
    public string? SupplierPostCode { get; set; }
    public string? SupplierTaxId { get; set; }
    public string? ProductGid { get; set; }
    public string? ProductCode { get; set; }
    public int Quantity { get; set; }
    public string? ProductBarcode { get; set; }
    public string? Comment { get; set; }
    public int ProductLineDocumentId { get; set; }
    public int ProductLineNo { get; set; }
    public Infrastructure.Enum.StockItemTypeEnum StockItemType { get; set; }
}
