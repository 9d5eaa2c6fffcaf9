/*
 * Asks to confirm an amount of one product of a sale on one container. It carries the picked
 * amount, the controlled amount and the controlled change as separate ints, plus optional zone and
 * dispatch package ids, and nothing here checks that these agree. The reply can report success, a
 * cancelled sale and the package's total weight.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmProductAmountOnContainerRequest : EasyStorageApiRequest<ConfirmProductAmountOnContainerResponse>
    {
        public Guid ProductId { get; }
        public Guid SaleId { get; }
        public Guid ContainerId { get; }
        public int AmountPicked { get; }
        public int AmountControlled { get; }
        public int AmountControlledChange { get; }
        public int? ZoneId { get; }
        public Guid? DispatchPackageId { get; }

        /// <summary>
        /// Parameters start with productId and then saleId, the reverse of
        /// ConfirmProductAmountRequest, and both are Guid, so swapped arguments still compile.
        /// </summary>
        public ConfirmProductAmountOnContainerRequest(Guid productId, Guid saleId, Guid containerId, int amountPicked, int amountControlled, int amountControlledChange, int? zoneId, Guid? dispatchPackageId)
        {
            ProductId = productId;
            SaleId = saleId;
            AmountPicked = amountPicked;
            AmountControlled = amountControlled;
            AmountControlledChange = amountControlledChange;
            ZoneId = zoneId;
            DispatchPackageId = dispatchPackageId;
            ContainerId = containerId;
        }
    }
}
