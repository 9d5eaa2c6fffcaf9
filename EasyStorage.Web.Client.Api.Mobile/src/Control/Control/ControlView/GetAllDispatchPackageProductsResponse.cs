/*
 * The products of one dispatch package, with the package's total weight in kilograms as a decimal
 * and a weight unit symbol for display.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetAllDispatchPackageProductsResponse
    {
        public List<DispatchPackageProductModel> DispatchPackageProducts { get; set; }
        public decimal TotalPackageWeightKg { get; set; }
        public string WeightUnitSymbol { get; set; }

        /// <summary>
        /// One product line of the package, with its code, barcode, display name, quantity as an
        /// int and line weight in kilograms.
        /// </summary>
        public class DispatchPackageProductModel
        {
            public Guid DispatchPackageProductId { get; set; }
            public Guid ProductId { get; set; }
            public string ProductCode { get; set; }
            public string ProductBarcode { get; set; }
            public string ProductDisplayName { get; set; }
            public int Quantity { get; set; }
            public decimal TotalWeightKg { get; set; }
            public string WeightUnitSymbol { get; set; }
        }
    }
}
