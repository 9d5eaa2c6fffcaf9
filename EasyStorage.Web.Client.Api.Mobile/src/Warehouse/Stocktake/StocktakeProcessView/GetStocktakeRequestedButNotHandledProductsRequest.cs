/*
 * Requests, for one stocktake, the products listed as requested but not handled. Each returned row
 * identifies a product by id, barcode, code and display name. The rows carry no quantity.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class GetStocktakeRequestedButNotHandledProductsRequest : EasyStorageApiRequest<GetStocktakeRequestedButNotHandledProductsResponse>
    {
        public Guid StocktakeId { get; }

        public GetStocktakeRequestedButNotHandledProductsRequest(Guid stocktakeId)
        {
            StocktakeId = stocktakeId;
        }
    }

    public class GetStocktakeRequestedButNotHandledProductsResponse
    {
        public List<StocktakeRequestedButNotHandledProduct> ProductsRequestedButNotHandled { get; set; }

        public class StocktakeRequestedButNotHandledProduct
        {
            public Guid Id { get; set; }
            public string Barcode { get; set; }
            public string Code { get; set; }
            public string DisplayName { get; set; }
        }
    }
}
