/*
 * Flattens a sale model into a row for the control sale list. The constructor copies most fields
 * straight across and uses the two injected services to derive the completion strings and their
 * validity flags, the sale icon and the parsed additional fields. GetCompletedPercentage supplies
 * every percentage, so the displayed text and the validity checks share the same rounding. The
 * class is plain, so after construction the row raises no change notifications.
 */
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.ImageLoading;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView;
using System;
using System.Collections.Generic;
using System.Linq;
using static EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView.GetSalesWithDispatchContainersResponse;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class SaleListRowModel
{
    public Guid Id { get; set; }

    public DateTime SaleDate { get; set; }
    public string SaleNumber { get; set; }
    public string Reference { get; set; }
    public bool IsSaleVerified { get; set; }
    public string InvoiceCustomerReference { get; set; }
    public string ShippingCustomerName { get; set; }
    public string InvoiceCustomerName { get; set; }
    public string ShippingCustomerPhoneNumber { get; set; }
    public string InvoiceCustomerPhoneNumber { get; set; }
    public Guid? CarrierId { get; set; }
    public string CarrierName { get; set; }
    public string CarrierIconName { get; set; }
    public string CarrierServiceTypeName { get; set; }
    public bool CarrierRequireServiceTypeChange { get; set; }

    public string SaleReferenceNumber { get; set; }
    public string CompletedPercentage { get; set; }
    public string CompletedPercentageInMultiPick { get; set; }
    public string CompletedTotal { get; set; }
    public bool PercentageValueIsValid { get; set; }
    public bool PercentageValueInMultiPickIsValid { get; set; }
    public bool TotalValueIsValid { get; set; }

    public SaleState SaleStateId { get; set; }

    public bool ContainsProductsNotSpecifiedInSale { get; set; }
    public string DispatchLocationBarcode { get; set; }
    public Guid OwnerId { get; set; }
    public bool IsInMultiPickGroup { get; set; }
    public List<Guid> AllSalesIdsInMultPickGroupList { get; set; }
    public Guid? MultiPickId { get; set; }
    public DateTime? MultiPickCreateDate { get; set; }
    public string MultiPickGroupName { get; set; }
    public bool AllowDispatchWithMissingProducts { get; set; }

    public string SaleComment { get; set; }

    public Guid? ContainerUnderControlId { get; set; }
    public List<string> SaleTags { get; set; }

    public Dictionary<string, object> AdditionalFields { get; set; }

    /// <summary>
    /// If in multipick.
    /// </summary>
    public MultiPickType? MultiPickTypeId { get; set; }
    /// <summary>
    /// Get-only; the constructor sets it through the sale icon service.
    /// </summary>
    public ImageType IconImageType { get; }
    public string ShippingCustomerCountryName { get; set; }
    public double SaleProductsWeight { get; set; }
    public Guid OperatorTaskPickGroupId { get; set; }
    public bool DoNotAllowControlOnMultipleControlZones { get; set; }
    public string SaleSourceName { get; }
    public Guid? ControlProfileId { get; set; }

    /// <summary>
    /// containerUnderControlId is optional and stored as given. saleModel.AdditionalFields must be
    /// non-null and have unique, non-null Name values, because ToDictionary throws on a null source
    /// or on a duplicate or null key.
    /// </summary>
    public SaleListRowModel(
        SaleModel saleModel,
        SaleIconService saleIconService,
        AdditionalFieldParserService additionalFieldParserService,
        Guid? containerUnderControlId = null
    )
    {
        Id = saleModel.Id;
        SaleDate = saleModel.SaleDate;
        SaleNumber = saleModel.SaleNumber;
        Reference = saleModel.Reference;
        InvoiceCustomerReference = saleModel.InvoiceCustomerReference;
        IsSaleVerified = saleModel.IsSaleVerified;
        DispatchLocationBarcode = saleModel.DispatchLocationBarcode;
        ShippingCustomerName = saleModel.ShippingCustomerName;
        ShippingCustomerCountryName = saleModel.ShippingCustomerCountryName;
        InvoiceCustomerName = saleModel.InvoiceCustomerName;
        SaleReferenceNumber = saleModel.SaleReferenceNumber;

        InvoiceCustomerPhoneNumber = saleModel.InvoiceCustomerPhoneNumber;
        ShippingCustomerPhoneNumber = saleModel.ShippingCustomerPhoneNumber;

        CarrierId = saleModel.CarrierId;
        CarrierName = saleModel.CarrierName;
        CarrierIconName = saleModel.CarrierIcon;
        CarrierServiceTypeName = saleModel.CarrierServiceTypeName;
        CarrierRequireServiceTypeChange = saleModel.CarrierRequireServiceTypeChange;

        SaleStateId = saleModel.SaleStateId;
        // For example, 3 controlled of 8 ordered gives 37.5, shown as "37.5%" with the current
        // culture's decimal separator. A sale with nothing ordered shows "0%".
        CompletedPercentage = $"{GetCompletedPercentage(saleModel.ProductsControlledCount, saleModel.ProductsOrderedCount)}%";
        // Puts the multi-pick type's enum name in front of the percentage. When MultiPickTypeId is
        // null, nothing precedes the colon.
        CompletedPercentageInMultiPick = $"{saleModel.MultiPickTypeId}: {GetCompletedPercentage(saleModel.ProductsControlledInMultiPickCount, saleModel.ProductsOrderedInMultiPickCount)}%";
        // Compares controlled against the moved-to-dispatch-zone count, while TotalValueIsValid
        // compares controlled against ordered. So "5/5" can still be invalid if 6 were ordered.
        CompletedTotal = $"{saleModel.ProductsControlledCount}/{saleModel.ProductsMovedToDispatchZoneCount}";

        MultiPickTypeId = saleModel.MultiPickTypeId;

        ContainsProductsNotSpecifiedInSale = saleModel.ContainsProductsNotSpecifiedInSale;

        // Rounding happens before the check, so a raw 99.996 rounds to 100 and counts as complete.
        // Any product not specified in the sale makes the flag false.
        PercentageValueIsValid = GetCompletedPercentage(saleModel.ProductsControlledCount, saleModel.ProductsOrderedCount) >= 100 && ContainsProductsNotSpecifiedInSale == false;
        // Uses the same 100 threshold for the multi-pick totals, but without the
        // unspecified-products condition.
        PercentageValueInMultiPickIsValid = GetCompletedPercentage(saleModel.ProductsControlledInMultiPickCount, saleModel.ProductsOrderedInMultiPickCount) >= 100;

        // Needs exact equality, so 6 controlled of 5 ordered is not valid here, even though the
        // percentage check above accepts its 120.
        TotalValueIsValid = saleModel.ProductsControlledCount == saleModel.ProductsOrderedCount;

        OwnerId = saleModel.OwnerId;
        IsInMultiPickGroup = saleModel.IsInMultiPickGroup;
        AllSalesIdsInMultPickGroupList = saleModel.AllSalesIdsInMultPickGroupList;
        MultiPickCreateDate = saleModel.MultiPickCreateDate;
        MultiPickGroupName = saleModel.MultiPickGroupName;
        MultiPickId = saleModel.MultiPickId;
        AllowDispatchWithMissingProducts = saleModel.AllowDispatchWithMissingProducts;
        SaleComment = saleModel.SaleComment;
        ContainerUnderControlId = containerUnderControlId;
        SaleProductsWeight = saleModel.SaleProductsWeight;
        OperatorTaskPickGroupId = saleModel.OperatorTaskPickGroupId;
        DoNotAllowControlOnMultipleControlZones = saleModel.DoNotAllowControlOnMultipleControlZones;

        // The service maps multi-pick membership, sale type and multi-pick type to an icon.
        IconImageType = saleIconService.GetSaleIcon(saleModel.IsInMultiPickGroup, saleModel.SaleTypeId, saleModel.MultiPickTypeId);
        SaleSourceName = saleModel.SaleSourceName;
        SaleTags = saleModel.SaleTags;
        // Each additional field value is parsed according to its declared type, boxed as object
        // and keyed by field name.
        AdditionalFields = saleModel.AdditionalFields.ToDictionary(k => k.Name, v => (object)additionalFieldParserService.Parse(v.Value, v.Type));

        ControlProfileId = saleModel.ControlProfileId;
    }


    private static double GetCompletedPercentage(int productsControlledCount, int productsOrderedCount)
    {
        // Guards the division, so nothing ordered yields 0 instead of infinity or NaN.
        if (productsOrderedCount == 0)
            return 0;

        // Multiplying by 100.0 first forces floating-point division, so 1 of 3 gives 33.333…
        // instead of truncating to 33.
        var precentageValueRaw = (productsControlledCount * 100.0) / productsOrderedCount;

        // Above 100, ties round away from zero; otherwise they round to even. So a raw 100.125
        // becomes 100.13, while 12.125 becomes 12.12.
        return precentageValueRaw > 100 ? (Math.Round(precentageValueRaw, 2, System.MidpointRounding.AwayFromZero)) : (Math.Round(precentageValueRaw, 2, System.MidpointRounding.ToEven));
    }
}
