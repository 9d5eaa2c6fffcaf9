/*
 * Immutable customer record for import that keeps invoice details and shipping details apart, plus
 * an optional pickup point id. The constructor validates nothing. It only trims each string, so
 * nulls stay null and whitespace-only input turns into an empty string, not null.
 */
namespace EasyStorage.Integration.Common.Modules.Sale.Customer
{
    public class CustomerImport : ICustomerImport
    {
        public string PickupPointId { get; }
        public string Name { get; }
        public string Reference { get; }
        public string PhoneNumber { get; }
        public string Email { get; }
        public string Comment { get; }
        public string InvoiceCompanyName { get; }
        public string InvoiceFirstName { get; }
        public string InvoiceLastName { get; }
        public string InvoiceTaxId { get; }
        public string InvoiceAddressCountryIsoCode { get; }
        public string InvoiceAddressCity { get; }
        public string InvoiceAddressStreet { get; }
        public string InvoiceAddressPostCode { get; }
        public string ShippingCompanyName { get; }
        public string ShippingFirstName { get; }
        public string ShippingLastName { get; }
        public string ShippingAddressCountryIsoCode { get; }
        public string ShippingAddressCity { get; }
        public string ShippingAddressStreet { get; }
        public string ShippingAddressPostCode { get; }
        public string ShippingAddressPhoneNumber { get; }

        /// <summary>
        /// Only reference and name are positional. The other twenty parameters default to null and
        /// should be passed by name, because their order does not match the property order and
        /// every one is a string, so a swapped argument still compiles.
        /// </summary>
        public CustomerImport(string reference,
                              string name,
                              string email = null,
                              string phoneNumber = null,
                              string comment = null,
                              string invoiceCompanyName = null,
                              string invoiceFirstName = null,
                              string invoiceLastName = null,
                              string invoiceTaxId = null,
                              string invoiceAddressCountryIsoCode = null,
                              string invoiceAddressCity = null,
                              string invoiceAddressStreet = null,
                              string invoiceAddressPostCode = null,
                              string shippingCompanyName = null,
                              string shippingFirstName = null,
                              string shippingLastName = null,
                              string shippingAddressCountryIsoCode = null,
                              string shippingAddressCity = null,
                              string shippingAddressStreet = null,
                              string shippingAddressPostCode = null,
                              string shippingAddressPhoneNumber = null,
                              string pickupPointId = null)
        {
            // Trimming with ?. means a null argument stays null instead of throwing. For example,
            // "  abc  " becomes "abc" and "   " becomes "".
            Name = name?.Trim();
            Reference = reference?.Trim();
            Email = email?.Trim();
            PhoneNumber = phoneNumber?.Trim();
            Comment = comment?.Trim();

            // The invoice fields cover a company name or a first and last name, a tax id, and an
            // address. The country code is taken as a plain string and is not checked against any
            // ISO list or format.
            InvoiceTaxId = invoiceTaxId?.Trim();
            InvoiceCompanyName = invoiceCompanyName?.Trim();
            InvoiceFirstName = invoiceFirstName?.Trim();
            InvoiceLastName = invoiceLastName?.Trim();
            InvoiceAddressCountryIsoCode = invoiceAddressCountryIsoCode?.Trim();
            InvoiceAddressCity = invoiceAddressCity?.Trim();
            InvoiceAddressStreet = invoiceAddressStreet?.Trim();
            InvoiceAddressPostCode = invoiceAddressPostCode?.Trim();
            // The shipping fields mirror the invoice fields without the tax id and add a phone
            // number, so the two addresses can differ for one customer.
            ShippingCompanyName = shippingCompanyName?.Trim();
            ShippingFirstName = shippingFirstName?.Trim();
            ShippingLastName = shippingLastName?.Trim();
            ShippingAddressCountryIsoCode = shippingAddressCountryIsoCode?.Trim();
            ShippingAddressCity = shippingAddressCity?.Trim();
            ShippingAddressStreet = shippingAddressStreet?.Trim();
            ShippingAddressPostCode = shippingAddressPostCode?.Trim();
            ShippingAddressPhoneNumber = shippingAddressPhoneNumber?.Trim();

            // PickupPointId is trimmed as well and remains null when not supplied.
            PickupPointId = pickupPointId?.Trim();
        }
    }
}
