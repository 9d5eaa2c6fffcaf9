/*
 * Identifies a purchase by reference and number, with an optional reference type that defaults to
 * null. All three values are stored exactly as passed.
 */
namespace EasyStorage.Integration.Common.Modules.Purchase.Purchase
{
    public class PurchaseImportEntityReference
    {
        public string Reference { get; }
        public string PurchaseNumber { get; }
        public string ReferenceType { get; }

        public PurchaseImportEntityReference(string reference, string purchaseNumber, string referenceType = null)
        {
            Reference = reference;
            PurchaseNumber = purchaseNumber;
            ReferenceType = referenceType;
        }
    }
}
