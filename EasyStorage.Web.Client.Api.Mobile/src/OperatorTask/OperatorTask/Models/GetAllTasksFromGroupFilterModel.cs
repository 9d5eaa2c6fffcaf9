/*
 * Paged filter for the tasks of one task group. It extends PagedRequest with a text filter, the
 * group id, type, zone and vertical-place lists, optional task ids, and two task-kind flags.
 */
using EasyStorage.Common.Infrastructure.Results;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Warehouse.Location;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models
{
    public class GetAllTasksFromGroupFilterModel : PagedRequest
    {
        public string Filter { get; set; }

        public Guid TaskGroupId { get; set; }

        /// <summary>
        /// These three lists start empty rather than null, while TaskIds has no initializer and
        /// stays null until set.
        /// </summary>
        public List<OperatorTaskGroupType> TaskGroupTypes { get; set; } = new List<OperatorTaskGroupType>() { };

        public List<int> ZonesIds { get; set; } = new List<int>() { };

        public List<LocationVerticalPlace> LocationVerticalPlaceIds { get; set; } = new List<LocationVerticalPlace>() { };

        public List<Guid> TaskIds { get; set; }

        public bool ShowPickMoveBasketTasks { get; set; }

        public bool ShowPickTasks { get; set; }
    }
}
