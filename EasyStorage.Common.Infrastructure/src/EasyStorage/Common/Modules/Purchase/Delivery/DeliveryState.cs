/*
 * States of a delivery.
 */
namespace EasyStorage.Common.Modules.Purchase.Delivery;

public enum DeliveryState
{
    New = 0,
    InProgress = 1
}
