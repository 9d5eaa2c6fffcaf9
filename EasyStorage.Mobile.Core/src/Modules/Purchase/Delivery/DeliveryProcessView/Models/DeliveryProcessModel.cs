/*
 * Plain data models for the delivery process screen: a navigation parameter holding the selected
 * delivery and an optional product to prefill, row models for the product and storage lists, a
 * product model filled from the API response, and two parameter models that pair a chosen row with
 * its delivery. None of them hold logic; the only non-default initial value is the row background
 * colour. DeliveryProcessViewModel fills DeliveryProductModel from GetDeliveryProductsResponse,
 * reads NeedsSpecialHandling to colour the delivery header, and compares the two quantities to
 * decide whether everything has been received.
 */
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using System.Drawing;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models
{
    /// <summary>
    /// Parameter handed to DeliveryProcessViewModel; Delivery must not be null, because
    /// PrepareViewModel writes Delivery.HeaderTextColor straight away.
    /// </summary>
    public class DeliveryProcessModel
    {
        public DeliveryListRowModel Delivery { get; set; }

        /// <summary>
        /// Set when a GoToAddViewModelAndSetProduct message arrives; while it is non-null the view
        /// model asks the view to move to page 1, and PageScrolled sets it back to null once the
        /// user pages to any position above 0.
        /// </summary>
        public ProductAutocompleteItemModel SelectedProduct { get; set; }

    }

    /// <summary>
    /// One product row of a delivery list, keeping formatted text for display next to the raw
    /// values and the product's tracking and requirement flags.
    /// </summary>
    public class DeliveryProductListRowModel
    {
        public Guid Id { get; set; }
        public Guid DeliveryId { get; set; }
        public ITextFormatted DisplayNameTextFormatted { get; set; }
        public string DisplayName { get; set; }
        public string Code { get; set; }
        public ITextFormatted AmountTextFormatted { get; set; }
        public string MeasurementUnitSymbol { get; set; }
        public int Quantity { get; set; }
        public int? DestinationZoneId { get; set; }
        public ICommand ProductInfoClick { get; set; }
        public bool NeedsSpecialHandling { get; set; }
        public bool TrackExpirationDate { get; set; }
        public bool RequireExpirationDate { get; set; }
        public bool TrackManufacturingDate { get; set; }
        public bool RequireManufacturingDate { get; set; }
        public bool TrackBatchNumber { get; set; }
        public bool RequireBatchNumber { get; set; }
        public bool TrackDeliveryNumber { get; set; }
        /// <summary>
        /// Transparent by default, so a row whose colour is never set draws no background.
        /// </summary>
        public Color BackgroundColor { get; set; } = Color.Transparent;
    }

    /// <summary>
    /// Built field by field in DeliveryProcessViewModel.GetDeliveryProducts from each product in
    /// the API response.
    /// </summary>
    public class DeliveryProductModel
    {
        public Guid ProductId { get; set; }
        /// <summary>
        /// Always overwritten with the current delivery's Id after mapping, whatever value the
        /// response held.
        /// </summary>
        public Guid DeliveryId { get; set; }
        public string ProductBarcode { get; set; }
        public string ProductDisplayName { get; set; }
        public string ProductName { get; set; }
        public string ProductReference { get; set; }
        public bool ProductPackageWithoutBarcode { get; set; }
        public string ProductCode { get; set; }
        public string MeasurementUnitName { get; set; }
        public int? DestinationZoneId { get; set; }
        /// <summary>
        /// Compared with QuantityOrdered for AllProductsAreReceived: 10 ordered and 10 received
        /// counts as received, while 10 ordered and 12 received does not.
        /// </summary>
        public int QuantityReceived { get; set; }
        public int QuantityOrdered { get; set; }
        /// <summary>
        /// If any loaded product has this set, the delivery header text switches to the
        /// special-handling colour.
        /// </summary>
        public bool NeedsSpecialHandling { get; set; }
        public string Tags { get; set; }
        public bool TrackExpirationDate { get; set; }
        public bool RequireExpirationDate { get; set; }
        public bool TrackManufacturingDate { get; set; }
        public bool RequireManufacturingDate { get; set; }
        public bool TrackBatchNumber { get; set; }
        public bool RequireBatchNumber { get; set; }
        public bool TrackDeliveryNumber { get; set; }
    }

    public class DeliveryProductStorageListRowModel
    {
        public string StorageBarcode { get; set; }
        public int QuantityReceived { get; set; }
        public string MeasurementUnitSymbol { get; set; }
    }

    public class DeliveryStorageListRowModel
    {
        public Guid Id { get; set; }
        public Guid DeliveryId { get; set; }
        public string Name { get; set; }
        public string AmountText { get; set; }
        public bool IsLocked { get; set; }
        public bool HasProductWhichWasReceivedMoreOrLowerThanOrdered { get; set; }
        public string DestinationZoneName { get; set; }
        public int? DestinationZoneId { get; set; }
        public decimal Weight { get; set; }
        public string WeightString { get; set; }
        public bool IsHeader { get; set; }
        public string Header { get; set; }
        public TaskState TaskState { get; set; }
    }

    /// <summary>
    /// Navigation parameter pairing a product row with the delivery it belongs to.
    /// </summary>
    public class ShowDeliveryProcessProductStorageModel
    {
        public DeliveryProductListRowModel DeliveryProduct { get; set; }
        public DeliveryListRowModel SelectedDelivery { get; set; }
    }

    /// <summary>
    /// Navigation parameter pairing a storage row with the delivery it belongs to.
    /// </summary>
    public class ShowDeliveryProcessStorageProductsModel
    {
        public DeliveryStorageListRowModel DeliveryConatiner { get; set; }
        public DeliveryListRowModel SelectedDelivery { get; set; }
    }
}
