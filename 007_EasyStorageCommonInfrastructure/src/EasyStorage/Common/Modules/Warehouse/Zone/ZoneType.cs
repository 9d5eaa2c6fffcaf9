/*
 * Kinds of warehouse zone. ZoneConsts uses Pick, Storage and Crossdocking; the rest are the kinds the
 * mobile client filters zones by.
 */
namespace EasyStorage.Common.Modules.Warehouse.Zone;

public enum ZoneType
{
    Pick = 0,
    Storage = 1,
    Crossdocking = 2,
    Shipment = 3,
    Intermediary = 4,
    SalesStaging = 5,
    CollectionArea = 6,
    Stock = 7,
    Receiving = 8,
    Display = 9,
    Receive = 10,
    Control = 11,
    QualityControl = 12,
    Warehouse = 13,
    Recipient = 14,
    ProductionTransferZone = 15,
    ReceiveZone = 16,
    ReturnZone = 17,
    Shelf = 18,
    Packaging = 19,
    FullFillmentZone = 20,
    QualityControlZone = 21,
    DevelopmentZone = 22,
    CreateProductZone = 23
}
