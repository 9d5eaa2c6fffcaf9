/*
 * Holds one product line of a dispatch package, with its quantity and weight, for the package
 * products list.
 */
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView.Models
{
    public class DispatchPackageProductModel
    {
        public Guid DispatchPackageProductId { get; set; }

        public Guid ProductId { get; set; }
        
        public string ProductCode { get; set; }
        
        public string ProductBarcode { get; set; }

        public string ProductDescription { get; set; }

        public int Quantity { get; set; }

        public decimal TotalWeightKg { get; set; }

        public string WeightUnitSymbol { get; set; }

        /// <summary>
        /// Shows one decimal plus the unit, so 0.76 with kg gives 0.8 kg.
        /// </summary>
        public string WeightDisplayText => $"{TotalWeightKg:F1} {WeightUnitSymbol}";
    }
}
