/*
 * Per-sale control statistics, whose Priority combines progress with inverse item counts.
 */
using System;

namespace EasyStorage.Common.Modules.Control.Control {
    public class SaleControlStatsModel {
        public Guid SaleId { get; set; }
        public double ProcessedPercentage { get; set; }
        public double ProductIndexesCount { get; set; }
        public double AllProductsCount { get; set; }

        public double Priority { 
            get {
                // Example: 0.5, 2 and 5 give 5 + 50 + 2 = 57. A zero count gives positive infinity
                // under double division.
                return ((10 * ProcessedPercentage) + (100 / ProductIndexesCount) + (10 / AllProductsCount));
            }
        }
    }
}
