/*
 * Describes one stocktake run at a location, or at a container inside it, with the owner, the
 * requested products and display names for the place.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Modules.Warehouse.Storage;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;

public class StocktakeProcessModel
{
    public Guid? StocktakeId { get; set; }
    public Guid LocationId { get; set; }
    public Guid? ContainerId { get; set; }
    /// <summary>
    /// Container takes precedence: with ContainerId set this returns it; with ContainerId null it
    /// returns LocationId.
    /// </summary>
    public Guid StorageId
    {
        get
        {
            if (ContainerId == null)
                return LocationId;
            return (Guid)ContainerId;
        }
    }

    public Guid OwnerId { get; set; }
    /// <summary>
    /// Starts as an empty list, so it is non-null unless set to null.
    /// </summary>
    public List<StocktakeProductRequested> ProductsRequested { get; set; } = [];

    public DateTime CreationTime { get; set; }
    public string? LocationCode { get; set; }
    public string? ContainerName { get; set; }
    public Guid? OperatorTaskId { get; set; }
    public StorageTypeInZone StorageTypeInZoneId { get; set; }

    public class StocktakeProductRequested
    {
        public Guid ProductId { get; set; }
    }
}
