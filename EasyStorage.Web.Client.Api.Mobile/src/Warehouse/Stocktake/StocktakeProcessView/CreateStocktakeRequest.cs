/*
 * Asks to create a stocktake on one storage, given by id, and receives the id of the created
 * stocktake in the response.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    public class CreateStocktakeRequest : EasyStorageApiRequest<CreateStocktakeResponse>
    {
        public Guid StorageId { get; }

        public CreateStocktakeRequest(Guid storageId)
        {
            StorageId = storageId;
        }
    }

    public class CreateStocktakeResponse
    {
        public Guid StocktakeId { get; set; }
    }
}
