/*
 * Declares the notifications the single-sale control screen raises when control finishes, when a
 * product from a cancelled sale is scanned, and when a product does not match. The finish
 * notification is asynchronous and receives an immutable snapshot of the sale, with its products
 * and controlled quantities, together with a header view typed as object, so any view type can be
 * passed.
 */
using EasyStorage.Mobile.Core.Models.Notifications.Control;
using EasyStorage.Mobile.Core.Models.Product;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public interface ISingleSaleControlNotificationService
{
    /// <summary>
    /// Returns a Task, so callers can await the finish notification before going on, while the
    /// other two notifications return void.
    /// </summary>
    Task NotifyControlFinished(NotifyFinishSaleModel notifyFinishSaleModel, object headerView);

    void NotifyProductFromCancelledSaleScanned(ProductAutocompleteItemModel product, int amount);

    void NotifyNotMatchedProduct(NotMatchedProductNotificationModel model);

    // nested DTO used by NotifyControlFinished
    public class NotifyFinishSaleModel
    {
        /// <summary>
        /// Every value is taken as given and exposed read-only. SaleProducts keeps the passed list
        /// instance, so later changes to that list show through the model.
        /// </summary>
        public NotifyFinishSaleModel(Guid saleId, string saleNumber, string reference, string invoiceCustomerName, string invoiceCustomerPhoneNumber, string shippingCustomerName, string shippingCustomerPhoneNumber, string carrierIconName, string carrierServiceTypeName, List<SaleProductModel> saleProducts)
        {
            SaleId = saleId;
            SaleNumber = saleNumber;
            Reference = reference;
            InvoiceCustomerName = invoiceCustomerName;
            InvoiceCustomerPhoneNumber = invoiceCustomerPhoneNumber;
            ShippingCustomerName = shippingCustomerName;
            ShippingCustomerPhoneNumber = shippingCustomerPhoneNumber;
            CarrierIconName = carrierIconName;
            CarrierServiceTypeName = carrierServiceTypeName;
            SaleProducts = saleProducts;
        }

        public Guid SaleId { get; }
        public string SaleNumber { get; }
        public string Reference { get; }
        public string InvoiceCustomerName { get; }
        public string InvoiceCustomerPhoneNumber { get; }
        public string ShippingCustomerName { get; }
        public string ShippingCustomerPhoneNumber { get; }
        public string CarrierIconName { get; }
        public string CarrierServiceTypeName { get; }
        public List<SaleProductModel> SaleProducts { get; }

        /// <summary>
        /// Pairs a product display name with its controlled quantity, both fixed at construction.
        /// </summary>
        public class SaleProductModel
        {
            public SaleProductModel(string productDisplayName, int quantityControlled)
            {
                ProductDisplayName = productDisplayName;
                QuantityControlled = quantityControlled;
            }
            public string ProductDisplayName { get; }
            public int QuantityControlled { get; }
        }
    }
}
