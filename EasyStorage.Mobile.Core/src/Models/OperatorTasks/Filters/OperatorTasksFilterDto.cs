/*
 * Filter settings for operator task lists: warehouse, task group type, zone and vertical place
 * lists, plus two flags for pick and pick-move-basket tasks. Apart from the warehouse ids, every
 * member is fixed by the constructor.
 */
using System.Collections.Generic;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Warehouse.Location;
using System;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks.Filters;

public class OperatorTasksFilterDto
{
    /// <summary>
    /// This is the only member with a public setter, so the warehouse list can be replaced after
    /// construction.
    /// </summary>
    public List<Guid> WarehouseIds { get; set; }
    public List<OperatorTaskGroupType> TaskGroupTypes { get; }
    public List<int> ZonesIds { get; }
    public List<LocationVerticalPlace> LocationVerticalPlaceIds { get; }
    public bool ShowPickMoveBasketTasks { get; }
    public bool ShowPickTasks { get; }

    /// <summary>
    /// The lists are stored by reference, not copied. Any of them may be null, because the
    /// constructor does no checks.
    /// </summary>
    public OperatorTasksFilterDto(List<OperatorTaskGroupType> taskGroupTypes,
        List<Guid> warehouseIds,
        List<int> zonesIds,
        List<LocationVerticalPlace> locationVerticalPlaceIds,
        bool showPickMoveBasketTasks,
        bool showPickTasks)
    {
        TaskGroupTypes = taskGroupTypes;
        ZonesIds = zonesIds;
        LocationVerticalPlaceIds = locationVerticalPlaceIds;
        ShowPickMoveBasketTasks = showPickMoveBasketTasks;
        ShowPickTasks = showPickTasks;
        WarehouseIds = warehouseIds;
    }
}
