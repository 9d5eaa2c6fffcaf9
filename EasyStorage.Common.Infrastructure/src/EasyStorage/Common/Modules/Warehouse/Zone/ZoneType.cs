/*
 * Kinds of warehouse zone. ZoneConsts uses Pick, Storage and Crossdocking; the rest are the kinds the
 * mobile client filters zones by. Receive and Control are the login screen's Receiving and QualityControl
 * under the names the settings screen uses.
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
    Receive = Receiving,
    Control = QualityControl,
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
