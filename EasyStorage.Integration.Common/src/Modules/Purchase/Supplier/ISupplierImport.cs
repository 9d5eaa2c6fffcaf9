/*
 * Read-only supplier contract: a reference, a name, and optional address, phone and tax details.
 */
namespace EasyStorage.Integration.Common.Modules.Purchase.Supplier
{
    public interface ISupplierImport
    {
        string Reference { get; }
        string Name { get; }
        string CountryCode { get; }
        string Street { get; }
        string PostCode { get; }
        string City { get; }
        string PhoneNumber { get; }
        string TaxId { get; }
    }
}
