/*
 * Reply to a multi-pick confirmation with the sale id, success and cancelled flags, the package
 * weight, and two locations described by ControlLocationModel.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmProductInMultiPickResponse
    {
        public Guid SaleId { get; set; }
        public bool Success { get; set; }
        public ControlLocationModel LocationToPutCancelledSales { get; set; }
        public ControlLocationModel ControlLocation { get; set; }
        public bool SaleWasCancelled { get; set; }
        public decimal? DispatchPackageTotalWeight { get; set; }

        /// <summary>
        /// Identifies a location by its barcode and a nullable id; either member, or the whole
        /// model, may be null.
        /// </summary>
        public class ControlLocationModel
        {
            public string Barcode { get; set; }
            public Guid? Id { get; set; }
        }
    }
}
