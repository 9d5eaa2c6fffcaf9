/*
 * Submits a batch of sale-product lines to confirm, together with an optional control zone id, and
 * its reply is ConfirmAllMultiPickSalesWithoutControlResponse. Each line is an immutable
 * ConfirmSaleProductModel naming the sale, product, sale state, picked quantity and quantity
 * change. The list is stored by reference as passed, so any later change the caller makes to it
 * shows through SaleProductsToConfirm.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Sale.Sale;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmAllMultiPickSalesWithoutControlRequest : EasyStorageApiRequest<ConfirmAllMultiPickSalesWithoutControlResponse>
    {
        public List<ConfirmAllMultiPickSalesWithoutControlRequest.ConfirmSaleProductModel> SaleProductsToConfirm { get; }
        public int? ControlZoneId { get; }

        public ConfirmAllMultiPickSalesWithoutControlRequest(List<ConfirmAllMultiPickSalesWithoutControlRequest.ConfirmSaleProductModel> saleProductsToConfirm, int? controlZoneId)
        {
            SaleProductsToConfirm = saleProductsToConfirm;
            ControlZoneId = controlZoneId;
        }

        /// <summary>
        /// One line of the batch; nothing here stops two lines from naming the same sale and
        /// product.
        /// </summary>
        public class ConfirmSaleProductModel
        {
            public Guid SaleId { get; }
            public Guid ProductId { get; }
            public SaleState SaleState { get; }
            /// <summary>
            /// QuantityPicked and QuantityChange are plain ints with no range checks, so zero or
            /// negative values pass through unchanged.
            /// </summary>
            public int QuantityPicked { get; }
            public int QuantityChange { get; }

            public ConfirmSaleProductModel(Guid saleId, Guid productId, SaleState saleState, int quantityPicked, int quantityChange)
            {
                SaleId = saleId;
                ProductId = productId;
                SaleState = saleState;
                QuantityPicked = quantityPicked;
                QuantityChange = quantityChange;
            }
        }
    }
}
