/*
 * Immutable parcel record filled from constructor arguments.
 */
using System;

namespace EasyStorage.Integration.Common.Modules.Dispatch.Parcel
{
    public class ParcelImport : IParcelImport
    {
        public Guid SaleId { get; }
        public string TrackingNumber { get; }
        public string ParcelId { get; }
        public decimal Weight { get; }
        public Guid? CarrierServiceTypeId { get; }
        public string WaybillBase64 { get; }
        public string CarrierServiceTypeReference { get; }

        /// <summary>
        /// Stores every argument as given, with no trimming or validation, so null or blank strings
        /// pass through. Omitting carrierServiceTypeId leaves it null, because default for Guid? is
        /// null. The waybill is kept as its Base64 string and is not decoded here.
        /// </summary>
        public ParcelImport(string parcelId,
                            Guid saleId,
                            string trackingNumber,
                            decimal weight,
                            string waybillBase64,
                            string carrierServiceTypeReference,
                            Guid? carrierServiceTypeId = default)
        {
            TrackingNumber = trackingNumber;
            ParcelId = parcelId;
            Weight = weight;
            CarrierServiceTypeReference = carrierServiceTypeReference; 
            CarrierServiceTypeId = carrierServiceTypeId;
            WaybillBase64 = waybillBase64;
            CarrierServiceTypeReference = carrierServiceTypeReference;
            SaleId = saleId;
        }
    }
}
