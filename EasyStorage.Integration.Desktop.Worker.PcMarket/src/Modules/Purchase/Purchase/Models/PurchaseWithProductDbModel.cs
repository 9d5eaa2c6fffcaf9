/*
 * One row that joins a purchase's header and its supplier details with a single product line and
 * that product's quantity.
 */
namespace EasyStorage.Integration.Desktop.Worker.PcMarket.Modules.Purchase.Purchase.Models
{
    public class PurchaseWithProductDbModel
    {
        public int Reference { get; set; }
        public string? Number { get; set; }
        public string? Comment { get; set; }
        /// <summary>
        /// Declared non-nullable, unlike the other text fields, so a warehouse reference is
        /// expected on every row.
        /// </summary>
        public string WarehouseReference { get; set; }
        public string? SupplierReference { get; set; }
        public string? SupplierName { get; set; }
        public string? SupplierCountry { get; set; }
        public string? SupplierStreet { get; set; }
        public string? SupplierPostCode { get; set; }
        public string? SupplierCity { get; set; }
        public string? SupplierPhoneNumber { get; set; }
        public string? SupplierTaxId { get; set; }
        public int ProductId { get; set; }
        public string? ProductCode { get; set; }
        public string? ProductBarcode { get; set; }
        /// <summary>
        /// A decimal, so fractional quantities can be represented.
        /// </summary>
        public decimal ProductQuantity { get; set; }
      }
}
