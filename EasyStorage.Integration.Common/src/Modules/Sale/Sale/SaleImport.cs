/*
 * Carries one external sale into import. Scalar fields and reference strings are exposed as
 * properties. The full customer, carrier service type and sale source type objects are kept in
 * private fields, and the Get methods return them as completed tasks. The constructor takes each
 * reference string from its object, trims the text fields and turns the cancellation flag into
 * DoNotImport.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Integration.Common.Modules.Dispatch.Carrier;
using EasyStorage.Integration.Common.Modules.Dispatch.Parcel;
using EasyStorage.Integration.Common.Modules.Sale.Customer;
using EasyStorage.Integration.Common.Modules.Shared.AdditionalField;
using EasyStorage.Integration.Common.Modules.Warehouse.Warehouse;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public class SaleImport : ISaleImport
    {
        /// <summary>
        /// JsonProperty makes Newtonsoft.Json write and read these private fields, so the full
        /// objects survive a JSON round trip next to the reference strings taken from them.
        /// </summary>
        [JsonProperty] private readonly ICustomerImport _invoiceCustomer;
        [JsonProperty] private readonly ICustomerImport _shippingCustomer;
        [JsonProperty] private readonly ICarrierServiceTypeImport _carrierServiceType;
        [JsonProperty] private readonly ISaleSourceTypeImport _saleSourceType;
        
        public string SaleNumber { get; }
        public SaleImportEntityReference SaleImportEntityReference { get; }
        public DateTime? SaleDate { get; }
        public DateTime? DateInStatus { get; }
        public string Comment { get; }
        public SaleTypeImport SaleType { get; }
        /// <summary>
        /// This and the other settable reference properties start as copies of the stored objects'
        /// references but can be reassigned. GetCustomerDetails compares against the stored
        /// objects, not against these properties.
        /// </summary>
        public string SaleSourceTypeReference { get; set; }
        public List<IWarehouseImport> RelatedWarehouses { get; }
        public string ResponsiblePerson { get; }
        public string InvoiceCustomerReference { get; set; }
        public string ShippingCustomerReference { get; set; }
        public string CarrierServiceTypeReference { get; set; }
        public List<ISaleStockItemImport> SaleStockItems { get; }
        public List<IParcelImport> Parcels { get; }
        public bool IsFromIncrementalImport { get; }
        public bool DoNotImport { get; set; }
        public List<IImportAdditionalField> AdditionalFields { get; }
        public Guid WarehouseId { get; set; }
        public List<string> CashOnDeliveryPossibleValuesToParse { get; set; }
        public AmountModel Amount { get; set; }

        public SaleImport(SaleImportEntityReference saleImportEntityReference,
                          string saleNumber,
                          DateTime? saleDate,
                          DateTime? dateInStatus,
                          string comment,
                          string responsiblePerson,
                          SaleTypeImport saleType,
                          List<IWarehouseImport> relatedWarehouses,
                          ICustomerImport invoiceCustomer,
                          ICustomerImport shippingCustomer,
                          List<ISaleStockItemImport> saleStockItems,
                          ICarrierServiceTypeImport carrierServiceType,
                          ISaleSourceTypeImport saleSourceType,
                          List<IParcelImport> parcels,
                          List<IImportAdditionalField> additionalFields,
                          List<string> cashOnDeliveryPossibleValuesToParse,
                          AmountModel amount,
                          bool isFromIncrementalImport = false,
                          bool saleForCancellation = false)
        {
            SaleNumber = saleNumber?.Trim();
            SaleImportEntityReference = saleImportEntityReference;
            SaleDate = saleDate;
            DateInStatus = dateInStatus;
            Comment = comment?.Trim();
            SaleType = saleType;
            SaleSourceTypeReference = saleSourceType?.Reference;
            // Only RelatedWarehouses is replaced by an empty list when null. SaleStockItems,
            // Parcels, AdditionalFields and CashOnDeliveryPossibleValuesToParse keep a null
            // argument as null.
            RelatedWarehouses = relatedWarehouses ?? new List<IWarehouseImport>();
            ResponsiblePerson = responsiblePerson?.Trim();
            // The customer references are read from the objects and trimmed; a null customer or a
            // null Reference yields null.
            InvoiceCustomerReference = invoiceCustomer?.Reference?.Trim();
            ShippingCustomerReference = shippingCustomer?.Reference?.Trim();
            SaleStockItems = saleStockItems;
            Parcels = parcels;
            // The carrier service type reference is trimmed after it is read from the object; a
            // null carrierServiceType yields null.
            CarrierServiceTypeReference = carrierServiceType?.Reference.Trim();
            IsFromIncrementalImport = isFromIncrementalImport;
            DoNotImport = saleForCancellation;
            AdditionalFields = additionalFields;
            CashOnDeliveryPossibleValuesToParse = cashOnDeliveryPossibleValuesToParse;
            Amount = amount;

            _invoiceCustomer = invoiceCustomer;
            _shippingCustomer = shippingCustomer;
            _carrierServiceType = carrierServiceType;
            _saleSourceType = saleSourceType;
        }

        /// <summary>
        /// Finds a customer by exact, case-sensitive reference, checking the invoice customer
        /// first, so when both share a reference the invoice customer wins. With invoice "C1" and
        /// shipping "C2", "C2" returns shipping and "c2" returns a task holding null. The method is
        /// virtual, so a subclass can override it.
        /// </summary>
        public virtual Task<ICustomerImport> GetCustomerDetails(string reference)
        {
            if (_invoiceCustomer?.Reference == reference)
            {
                return Task.FromResult(_invoiceCustomer);
            }

            if (_shippingCustomer?.Reference == reference)
            {
                return Task.FromResult(_shippingCustomer);
            }

            return Task.FromResult<ICustomerImport>(null);
        }

        /// <summary>
        /// Returns the carrier service type object given to the constructor, possibly null, as a
        /// completed task.
        /// </summary>
        public Task<ICarrierServiceTypeImport> GetCarrierDetails()
        {
            return Task.FromResult(_carrierServiceType);
        }

        public Task<ISaleSourceTypeImport> GetSaleSourceTypeDetails()
        {
            return Task.FromResult(_saleSourceType);
        }
    }
}
