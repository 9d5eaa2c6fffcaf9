/*
 * Request for a missing-container stocktake on a storage, with a nullable stocktake id that may be
 * omitted. The response type is empty and carries no data.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class MissingContainerStocktakeRequest : EasyStorageApiRequest<MissingContainerStocktakeResponse>
    {
        public Guid StorageId { get; }
        public Guid? StocktakeId { get; }

        public MissingContainerStocktakeRequest(Guid storageId, Guid? stocktakeId)
        {
            StorageId = storageId;
            StocktakeId = stocktakeId;
        }
    }

    public class MissingContainerStocktakeResponse
    {

    }
}
