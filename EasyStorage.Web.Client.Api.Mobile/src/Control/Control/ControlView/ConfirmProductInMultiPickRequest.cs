/*
 * Asks to confirm a controlled amount and its change for a product of a sale within a multi-pick.
 * It takes a required control zone id and optional control location and dispatch package ids, all
 * read-only after construction. Its reply is ConfirmProductInMultiPickResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmProductInMultiPickRequest : EasyStorageApiRequest<ConfirmProductInMultiPickResponse>
    {
        /// <summary>
        /// controlZoneId is a plain int here, while the other confirm requests take a nullable zone
        /// id, so a value must always be supplied.
        /// </summary>
        public ConfirmProductInMultiPickRequest(Guid saleId, Guid productId, int amountControlled, int amountControlledChange, int controlZoneId, Guid?
            controlLocationId, Guid? dispatchPackageId)
        {
            SaleId = saleId;
            ProductId = productId;
            AmountControlled = amountControlled;
            AmountControlledChange = amountControlledChange;
            ControlZoneId = controlZoneId;
            ControlLocationId = controlLocationId;
            DispatchPackageId = dispatchPackageId;
        }
        
        public Guid SaleId { get; }
        public Guid ProductId { get;  }
        public int AmountControlled { get; }
        public int AmountControlledChange { get; }
        public int ControlZoneId { get; }
        public Guid? ControlLocationId { get; }
        public Guid? DispatchPackageId { get; }
    }
}
