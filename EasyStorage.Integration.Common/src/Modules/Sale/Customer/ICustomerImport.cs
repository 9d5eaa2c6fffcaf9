/*
 * Read-only contract for a customer: contact details, a comment, separate invoice and shipping
 * name and address sets, and a pickup point id.
 */
namespace EasyStorage.Integration.Common.Modules.Sale.Customer
{
    public interface ICustomerImport
    {
        /// <summary>
        /// The members are declared in a different order from CustomerImport's constructor
        /// parameters. Interface properties are read by name, so the order here has no effect.
        /// </summary>
        string Name { get; }
        string Reference { get; }
        string PhoneNumber { get; }
        string Email { get; }
        string Comment { get; }
        string InvoiceTaxId { get; }
        string InvoiceCompanyName { get; }
        string InvoiceFirstName { get; }
        string InvoiceLastName { get; }
        string InvoiceAddressCountryIsoCode { get; }
        string InvoiceAddressCity { get; }
        string InvoiceAddressStreet { get; }
        string InvoiceAddressPostCode { get; }
        string ShippingCompanyName { get; }
        string ShippingFirstName { get; }
        string ShippingLastName { get; }
        string ShippingAddressCountryIsoCode { get; }
        string ShippingAddressCity { get; }
        string ShippingAddressStreet { get; }
        string ShippingAddressPostCode { get; }
        string ShippingAddressPhoneNumber { get; }
        string PickupPointId { get; }
    }
}
