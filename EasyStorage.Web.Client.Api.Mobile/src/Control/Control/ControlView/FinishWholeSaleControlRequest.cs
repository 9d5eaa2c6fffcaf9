/*
 * Finishes control of a whole sale. It carries the sale id, whether picked quantities are
 * confirmed automatically, an optional zone and carrier service type, and the multi-pick values,
 * all fixed in the constructor and read-only after that.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class FinishWholeSaleControlRequest : EasyStorageApiRequest<FinishWholeSaleControlResponse>
    {
        public Guid SaleId { get; }
        public bool AutomaticallyConfirmPickedProductQuantity { get; }
        public int? ZoneId { get; }
        public Guid? CarrierServiceTypeId { get; }
        public bool IsMultiPick { get; }
        public Guid? ControlLocationId { get; }
        public int? NotStartedSalesCount { get; }

        /// <summary>
        /// Only the first four values are required. A caller can omit the last three, which then
        /// default to false, null and null.
        /// </summary>
        public FinishWholeSaleControlRequest(Guid saleId, bool automaticallyConfirmPickedProductQuantity, int? zoneId, Guid? carrierServiceTypeId,
            bool isMultiPick = false, Guid? controlLocationId = null, int? notStartedSalesCount = null)
        {
            SaleId = saleId;
            AutomaticallyConfirmPickedProductQuantity = automaticallyConfirmPickedProductQuantity;
            ZoneId = zoneId;
            CarrierServiceTypeId = carrierServiceTypeId;
            IsMultiPick = isMultiPick;
            ControlLocationId = controlLocationId;
            NotStartedSalesCount = notStartedSalesCount;
        }
    }
}
