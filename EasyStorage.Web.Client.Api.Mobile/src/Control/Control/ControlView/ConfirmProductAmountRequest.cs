/*
 * Asks to confirm a controlled amount and its change for one product of a sale, with no container
 * id, plus optional zone and dispatch package ids. Its reply type is ConfirmProductAmountResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmProductAmountRequest : EasyStorageApiRequest<ConfirmProductAmountResponse>
    {
        public Guid SaleId { get; }
        public Guid ProductId { get; }
        public int AmountControlled { get; }
        public int AmountControlledChange { get; }
        public int? ZoneId { get; }
        public Guid? DispatchPackageId { get; }
        /// <summary>
        /// Takes saleId before productId, unlike ConfirmProductAmountOnContainerRequest, so check
        /// the argument order when switching between the two.
        /// </summary>
        public ConfirmProductAmountRequest(Guid saleId, Guid productId, int amountControlled, int amountControlledChange, int? zoneId, Guid? dispatchPackageId)
        {
            SaleId = saleId;
            ProductId = productId;
            AmountControlled = amountControlled;
            AmountControlledChange = amountControlledChange;
            ZoneId = zoneId;
            DispatchPackageId = dispatchPackageId;
        }
    }
}
