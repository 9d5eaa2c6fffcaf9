/*
 * Requests the details of one product by id and defines the flat response used to show them. The
 * response holds dimensions and weight as decimals with their unit symbols kept apart, plus owner,
 * group, brand, barcode, names, an image URL, a comment and the special-handling flag.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView
{
    public class GetProductDetailsRequest : EasyStorageApiRequest<GetProductDetailsResponse>
    {
        public Guid ProductId { get; }

        public GetProductDetailsRequest(Guid productId)
        {
            ProductId = productId;
        }
    }

    public class GetProductDetailsResponse
    {
        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Width, Depth and Height share SizeMeasurementUnitSymbol, while Weight uses
        /// WeightMeasurementUnitSymbol. The decimal values carry no unit of their own.
        /// </summary>
        public decimal Width { get; set; }
        public decimal Depth { get; set; }
        public decimal Height { get; set; }
        public decimal Weight { get; set; }
        public string SizeMeasurementUnitSymbol { get; set; }
        public string WeightMeasurementUnitSymbol { get; set; }
        public string OwnerName { get; set; }
        public string GroupName { get; set; }
        public string Brand { get; set; }
        public string Barcode { get; set; }
        public string Name { get; set; }
        public string ImagePrimaryMediumUrl { get; set; }
        public string Comment { get; set; }
        public bool NeedsSpecialHandling { get; set; }
    }
}
