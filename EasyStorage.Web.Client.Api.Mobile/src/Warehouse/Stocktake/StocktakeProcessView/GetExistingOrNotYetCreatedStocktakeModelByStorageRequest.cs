/*
 * Looks up a stocktake model by location and an optional container, both set through public
 * setters. The response is the shared GetStocktakeModel.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class GetExistingOrNotYetCreatedStocktakeModelByStorageRequest : EasyStorageApiRequest<GetStocktakeModel>
    {
        public Guid LocationId { get; set; }
        public Guid? ContainerId { get; set; }
    }
}
