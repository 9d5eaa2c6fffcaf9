/*
 * Reply with a task list that starts empty plus a total count, the same shape as
 * GetTasksRelatedToSaleResponse.
 */
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetTasksByGroupResponse
    {
        public List<GetAllTasksFromGroupOperatorTaskModel> Tasks { get; set; } = new List<GetAllTasksFromGroupOperatorTaskModel>();

        public int TotalCount { get; set; }
    }
}
