/*
 * Per-product statistics for one sale during control, holding identifiers, display data and the
 * ordered, picked and controlled quantities, plus nested pick records and barcodes. QuantityPicked
 * and QuantityPickedOnAllContainers are kept as two separate counts, and nothing here relates them
 * to each other.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models
{
    public class SaleProductStatsModel
    {
        public Guid SaleId { get; set; }

        public SaleState SaleStateId { get; set; }

        public Guid ProductId { get; set; }

        public string ProductDisplayName { get; set; }

        public string ProductCode { get; set; }

        public string ProductBarcode { get; set; }

        public int QuantityOrdered { get; set; }

        public int QuantityPicked { get; set; }

        public int QuantityPickedOnAllContainers { get; set; }

        public int QuantityControlled { get; set; }

        public bool IsNotFromSale { get; set; }

        public int MultiPickSaleSequenceNumber { get; set; }

        public string DefaultConsumablePackageName { get; set; }

        /// <summary>
        /// PickedInfo and ProductBarcodes have no initializer, so they stay null until assigned;
        /// check them before iterating.
        /// </summary>
        public List<SaleProductPickedInfoModel> PickedInfo { get; set; }

        public List<SaleProductBarcodeModel> ProductBarcodes { get; set; }

        public string ImagePrimaryMediumUrl { get; set; }
    }
}
