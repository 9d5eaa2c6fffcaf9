/*
 * Represents one sale inside a multi-pick control session as an MvvmCross view model. It combines
 * customer, carrier, tag and weight details with the sale's control location and product
 * statistics. Only Products raises change notifications through SetProperty; the other settable
 * values are plain properties. Read-only properties derive cancellation from SaleStateId, whether
 * control has started from the control location's Id, and a one-line SaleInfo summary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Models.Sale;

public class SaleInControlMultiPickModel : MvxViewModel
{
    private List<SaleProductStatViewModel> _products;

    public Guid Id { get; set; }
    public string Reference { get; set; }
    public string ReferenceNumber { get; set; }
    public string SaleNumber { get; set; }
    public SaleState SaleStateId { get; set; }
    /// <summary>
    /// When no date is assigned, this defaults to the current UTC date with the time set to
    /// midnight.
    /// </summary>
    public DateTime SaleDate { get; set; } = DateTime.UtcNow.Date;
    public string InvoiceCustomerReference { get; set; }
    public string InvoiceCustomerName { get; set; }
    public string InvoiceCustomerPhoneNumber { get; set; }
    public string ShippingCustomerName { get; set; }
    public string ShippingCustomerPhoneNumber { get; set; }
    public bool IsFinished { get; set; }

    public bool IsCancelled
    {
        // True only for the Cancelled state.
        get => SaleStateId == SaleState.Cancelled;
    }

    public int MultiPickSaleSequenceNumber { get; set; }
    public string CarrierIconName { get; set; }
    public string CarrierName { get; set; }
    public string CarrierServiceTypeName { get; set; }

    public List<SaleProductStatViewModel> Products
    {
        get { return _products; }
        set => SetProperty(ref _products, value);
    }

    public SaleInControlMultiPickControlLocation ControlLocation { get; set; }

    public bool IsControlStarted
    {
        // Control counts as started only when a control location is set and carries an Id. A
        // location whose Id is null still reads as not started.
        get => ControlLocation?.Id != null;
    }

    public Color TextColor { get; set; }

    public bool AllowDispatchWithMissingProducts { get; set; }

    public string SaleInfo
    {
        // Example: sequence 2, sale number S-10, reference R-5 and customer C1 give "2. S-10 (R-5
        // | C1)".
        get => $"{MultiPickSaleSequenceNumber}. {SaleNumber} ({ReferenceNumber} | {InvoiceCustomerName})";
    }

    public string ControlLocationBarcode
    {
        // Null when no control location is assigned.
        get => ControlLocation?.Barcode;
    }

    public Guid? CarrierId { get; set; }
    public bool CarrierRequireServiceTypeChange { get; set; }
    public string SaleSourceName { get; set; }
    public string SaleComment { get; set; }
    public double SaleProductsWeight { get; set; }
    public List<string> SaleTags { get; set; }
    public Dictionary<string, object> AdditionalFields { get; set; }
    public string ShippingCustomerCountryName { get; set; }
    public Guid? ControlProfileId { get; set; }

    /// <summary>
    /// Nested holder for the control location's barcode and optional Id.
    /// </summary>
    public class SaleInControlMultiPickControlLocation
    {
        public string Barcode { get; set; }
        public Guid? Id { get; set; }
    }
}
