/*
 * States of a purchase. Only the two completion states are named by the integrations.
 */
namespace EasyStorage.Common.Modules.Purchase.Purchase;

public enum PurchaseState
{
    CompletedPartially = 0,
    Completed = 1
}
