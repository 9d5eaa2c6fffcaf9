/*
 * Request with a settable StocktakeId whose reply type is the shared GetStocktakeModel rather than
 * a view-specific response.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class GetStocktakeByIdRequest : EasyStorageApiRequest<GetStocktakeModel>
    {
        public Guid StocktakeId { get; set; }
    }
}
