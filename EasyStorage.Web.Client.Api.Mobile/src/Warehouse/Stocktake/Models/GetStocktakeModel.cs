/*
 * Describes a stocktake for one location and, optionally, a container within it, with the products
 * it asks for listed by id. StocktakeId, ContainerId and OperatorTaskId are nullable. The
 * location, owner, creation time and storage type are non-nullable.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Modules.Warehouse.Storage;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models
{
    public class GetStocktakeModel
    {
        public Guid? StocktakeId { get; set; }
        public Guid LocationId { get; set; }
        public Guid? ContainerId { get; set; }
        public Guid OwnerId { get; set; }
        public DateTime CreationTime { get; set; }
        public string LocationCode { get; set; }
        public string ContainerName { get; set; }
        public StorageTypeInZone StorageTypeInZoneId { get; set; }
        public Guid? OperatorTaskId { get; set; }

        public List<StocktakeProductRequested> ProductsRequested { get; set; }

        public class StocktakeProductRequested
        {
            public Guid ProductId { get; set; }
        }
    }
}
