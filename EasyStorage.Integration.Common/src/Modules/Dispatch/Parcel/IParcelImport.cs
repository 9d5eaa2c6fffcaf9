/*
 * Read-only parcel contract linking a parcel to its sale's Guid. It names the service type both by
 * a reference string and by an optional Guid.
 */
using System;

namespace EasyStorage.Integration.Common.Modules.Dispatch.Parcel
{
    public interface IParcelImport
    {
        string ParcelId { get; }
        Guid SaleId { get; }
        string TrackingNumber { get; }
        decimal Weight { get; }
        string CarrierServiceTypeReference { get; }
        Guid? CarrierServiceTypeId { get; }
        string WaybillBase64 { get; }
    }
}
