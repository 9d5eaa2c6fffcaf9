/*
 * Requests the units defined for one product by id. For each unit it returns a quantity limit, the
 * unit's name and symbol, and the size and weight limit of its unit type.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView
{
    public class GetProductUnitsRequest : EasyStorageApiRequest<GetProductUnitsResponse>
    {
        public Guid ProductId { get; }

        public GetProductUnitsRequest(Guid productId)
        {
            ProductId = productId;
        }
    }

    public class GetProductUnitsResponse
    {
        public List<ProductUnitModel> ProductUnits { get; set; }

        public class ProductUnitModel
        {
            public int QuantityLimit { get; set; }
            public string UnitName { get; set; }
            public string UnitSymbol { get; set; }
            public string UnitTypeName { get; set; }
            /// <summary>
            /// The unit type's depth, height, width and weight limit are all nullable, so a unit
            /// may carry no size or weight data. The two symbol strings name the units for these
            /// numbers.
            /// </summary>
            public decimal? UnitTypeDepth { get; set; }
            public decimal? UnitTypeHeight { get; set; }
            public decimal? UnitTypeWidth { get; set; }
            public string UnitTypeSizeMeasurementUnitSymbol { get; set; }
            public decimal? UnitTypeWeightLimit { get; set; }
            public string UnitTypeWeightMeasurementUnitSymbol { get; set; }
        }
    }
}
