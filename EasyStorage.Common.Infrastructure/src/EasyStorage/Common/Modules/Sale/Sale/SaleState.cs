/*
 * Lifecycle of a sale. Values 0 to 9 match ExternalSaleState member for member, as the integration
 * maps the two by name. The SaleState resource also has keys for OnHold,
 * PartiallyPicked_IncompleteAllocation, Picking and Supplemented, and the mobile client names
 * PartiallyAllocated, Packaged and CancelledSale; those follow from 10 on.
 */
namespace EasyStorage.Common.Modules.Sale.Sale;

public enum SaleState
{
    New = 0,
    IncompleteAllocation = 1,
    Allocated = 2,
    PartiallyPicked = 3,
    Picked = 4,
    Verified = 5,
    VerifiedDifferentQuantity = 6,
    PartiallyDispatched = 7,
    Dispatched = 8,
    Cancelled = 9,
    OnHold = 10,
    PartiallyPicked_IncompleteAllocation = 11,
    Picking = 12,
    Supplemented = 13,
    PartiallyAllocated = 14,
    Packaged = 15,
    CancelledSale = 16
}
