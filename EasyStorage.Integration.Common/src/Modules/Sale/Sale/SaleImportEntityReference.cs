/*
 * Identifies a sale by reference and sale number, plus an optional reference type that defaults to
 * null. The values are stored untrimmed.
 */
namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public class SaleImportEntityReference
    {
        public string Reference { get; }
        public string SaleNumber { get; }
        public string ReferenceType { get; }

        public SaleImportEntityReference(string reference, string saleNumber, string referenceType = null)
        {
            Reference = reference;
            SaleNumber = saleNumber;
            ReferenceType = referenceType;
        }
    }
}
