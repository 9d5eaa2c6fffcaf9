/*
 * Request named for an empty-storage stocktake, taking a storage id and an optional stocktake id.
 * The immutable response returns a nullable created stocktake id, set only through its
 * constructor.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class EmptyStorageStocktakeRequest : EasyStorageApiRequest<EmptyStorageStocktakeResponse>
    {
        public Guid StorageId { get; }
        public Guid? StocktakeId { get; }

        public EmptyStorageStocktakeRequest(Guid storageId, Guid? stocktakeId)
        {
            StorageId = storageId;
            StocktakeId = stocktakeId;
        }
    }

    public class EmptyStorageStocktakeResponse
    {
        public Guid? CreatedStocktakeId { get; }

        public EmptyStorageStocktakeResponse(Guid? createdStocktakeId)
        {
            CreatedStocktakeId = createdStocktakeId;
        }
    }
}
