namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public enum ExternalSaleState : byte
    {
        New = 0, //New
        IncompleteAllocation = 1, //Incomplete Allocation
        Allocated = 2, //Allocated
        PartiallyPicked = 3,//In Progress / Picked - Partially Complete
        Picked = 4, //In Progress / Picked - Picked All Items
        Verified = 5, //In Progress / Picked - Order Verified
        VerifiedDifferentQuantity = 6, //In Progress / Picked - Order Verified Different Quantity
        PartiallyDispatched = 7, //In Progress / Partially Dispatched
        Dispatched = 8, //In Progress / Fully Dispatched - all parcels from Order have been dispatched
        Cancelled = 9 //Cancelled
    }
}
