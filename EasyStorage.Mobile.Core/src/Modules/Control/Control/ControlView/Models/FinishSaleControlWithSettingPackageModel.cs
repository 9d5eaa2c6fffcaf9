/*
 * A plain data bag for a sale whose control is being finished. It combines customer and reference
 * details, per-product stats, carrier display data and the control location. It has no behaviour
 * and raises no change notifications, so bound views will not see later edits.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class FinishSaleControlWithSettingPackageModel
{
    public Guid SaleId { get; set; }

    public string SaleNumber { get; set; }

    public string ReferenceNumber { get; set; }

    public string InvoiceCustomerName { get; set; }

    public string InvoiceCustomerPhoneNumber { get; set; }

    public string ShippingCustomerName { get; set; }

    public string ShippingCustomerPhoneNumber { get; set; }
    public List<SaleProductStatViewModel> ProductsStats { get; set; }

    public int ConfirmedAmount { get; set; } = 0;

    public bool ControlFinishedWithSingleItem { get; set; }
    public string ControlLocationBarcode { get; set; }
    public string CarrierIconName { get; set; }
    public string CarrierServiceTypeName { get; set; }
    public Guid? ControlLocationId { get; set; }
    public bool ControlCanBeFinished { get; set; }
}
