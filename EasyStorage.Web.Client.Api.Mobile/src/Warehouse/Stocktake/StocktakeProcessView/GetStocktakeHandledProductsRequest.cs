/*
 * Pages through the products already handled in one stocktake. Skip and Take select the slice and
 * Filter narrows it, all fixed at construction. Each returned row gives the product's id, code,
 * barcode and display name together with a quantity.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class GetStocktakeHandledProductsRequest : EasyStorageApiRequest<GetStocktakeHandledProductsResponse>
    {
        public Guid StocktakeId { get; }
        public int Skip { get; }
        public int Take { get; }
        public string Filter { get; }

        public GetStocktakeHandledProductsRequest(Guid stocktakeId, int skip, int take, string filter)
        {
            StocktakeId = stocktakeId;
            Skip = skip;
            Take = take;
            Filter = filter;
        }
    }

    public class GetStocktakeHandledProductsResponse
    {
        public List<StocktakeHandledProduct> Products { get; set; }

        public class StocktakeHandledProduct
        {
            public int Quantity { get; set; }
            public string Barcode { get; set; }
            public string Code { get; set; }
            public Guid Id { get; set; }
            public string DisplayName { get; set; }
        }
    }
}
