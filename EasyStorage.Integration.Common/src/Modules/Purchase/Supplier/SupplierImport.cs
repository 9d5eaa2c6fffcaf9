/*
 * Immutable supplier record built without any validation.
 */
namespace EasyStorage.Integration.Common.Modules.Purchase.Supplier
{
    public class SupplierImport : ISupplierImport
    {
        public string Reference { get; }
        public string Name { get; }
        public string CountryCode { get; }
        public string Street { get; }
        public string PostCode { get; }
        public string City { get; }
        public string PhoneNumber { get; }
        public string TaxId { get; }

        /// <summary>
        /// Only reference and name are required arguments, and even they may be null. Reference,
        /// Name and CountryCode are trimmed, while street, post code, city, phone and tax id are
        /// stored exactly as given, surrounding spaces included.
        /// </summary>
        public SupplierImport(string reference, string name, string countryCode = null, string street = null,
            string postCode = null, string city = null, string phoneNumber = null, string taxId = null)
        {
            Street = street;
            PostCode = postCode;
            City = city;
            PhoneNumber = phoneNumber;
            TaxId = taxId;
            Reference = reference?.Trim();
            Name = name?.Trim();
            CountryCode = countryCode?.Trim();
        }
    }
}
