/*
 * Pairs one barcode string with a quantity for a sale product.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models
{
    public class SaleProductBarcodeModel
    {
        public string Barcode { get; set; }
        public int Quantity { get; set; }
    }
}
