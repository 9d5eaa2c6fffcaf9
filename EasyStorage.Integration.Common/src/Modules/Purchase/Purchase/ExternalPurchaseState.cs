namespace EasyStorage.Integration.Common.Modules.Purchase.Purchase
{
    public enum ExternalPurchaseState : byte
    {
        New = 0,
        Receiving = 1, // in progress/partially received 
        ReceivedDifferentQuantity = 2, // in progress/received with different quantity
        Received = 3,
        ReconciledDifferentQuantity = 4,
        Reconciled = 5,
        Cancelled = 6,
    }
}
