/*
 * StocktakeId is a settable property with no constructor, so the caller must assign it. The
 * response reports only a Success flag.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class FinishStocktakeRequest : EasyStorageApiRequest<FinishStocktakeResponse>
    {
        public Guid StocktakeId { get; set; }
    }

    public class FinishStocktakeResponse
    {
        public bool Success { get; set; }
    }
}
