/*
 * Builds one row of the delivery list from a delivery returned by the delivery list API. It copies
 * the identifiers, zone and owner data, and derives two display strings. The header pairs the
 * delivery number with the delivery date formatted as dd.MM.yyyy, or with an empty string when
 * there is no date. The description stacks each purchase's number line and supplier line, then the
 * delivery comment, separated by newlines. Only HeaderTextColor raises change notifications; the
 * other properties are plain.
 */
using System.Drawing;
using EasyStorage.Common.Infrastructure.Display;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Purchase.Delivery;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView;
using MvvmCross.ViewModels;
using Environment = System.Environment;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;

public class DeliveryListRowModel : MvxViewModel
{
    private Color _headerTextColor;
    
    public string DeliveryReferenceNumber { get; set; }
    public string DeliveryNumber { get; set; }
    public List<DeliveryPurchaseModel> DeliveryPurchases { get; set; } = [];
    public int? DestinationZoneId { get; set; }
    public Color HeaderTextColor
    {
        get => _headerTextColor;
        set => SetProperty(ref _headerTextColor, value);
    }

    public DeliveryListRowModel(GetDeliveriesResponse.DeliveryModel delivery)
    {
        Id = delivery.Id;
        Header = new OptionalDisplay(delivery.DeliveryNumber, delivery.DeliveryDate.HasValue ? delivery.DeliveryDate.Value.ToString("dd.MM.yyyy") : "").Text;
        // Each purchase gives two entries. A delivery with two purchases and a comment therefore
        // yields five entries in this order: number, supplier, number, supplier, comment. A
        // missing purchase list gives an empty list before the comment is added.
        var description = delivery.DeliveryPurchases?.SelectMany(dp =>
                new[]
                {
                    new OptionalDisplay(dp.PurchaseNumber, dp.PurchaseReferenceNumber).Text,
                    dp.SupplierName.TruncateIfLonger(60, true),
                }).ToList() ?? [];
        description?.Add(delivery.Comment);
        
        DeliveryNumber = delivery.DeliveryNumber;
        DeliveryReferenceNumber = delivery.ReferenceNumber;
        Description = description.JoinByIfNotNull(Environment.NewLine);
        DestinationZoneId = delivery.DestinationZoneId;
        WarehouseOwnerId = delivery.WarehouseOwnerId;
        // Unlike the property's initializer, this assignment leaves DeliveryPurchases null when
        // the response carries no purchase list.
        DeliveryPurchases = delivery.DeliveryPurchases?.Select(dp => new DeliveryPurchaseModel
        {
            PurchaseNumber = dp.PurchaseNumber,
            PurchaseReferenceNumber = dp.PurchaseReferenceNumber,
            SupplierName = dp.SupplierName
        }).ToList();
    }

    public string Header { get; set; }
    public string Description { get; set; }
    public Guid Id { get; set; }
    public int DeliveryStatusDrawableId { get; set; }
    public Guid WarehouseOwnerId { get; set; }

    public class DeliveryPurchaseModel
    {
        public string PurchaseNumber { get; set; }
        public string PurchaseReferenceNumber { get; set; }
        public string SupplierName { get; set; }
    }
}
