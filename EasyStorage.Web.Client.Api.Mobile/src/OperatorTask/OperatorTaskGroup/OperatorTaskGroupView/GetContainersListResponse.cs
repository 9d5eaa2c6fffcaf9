/*
 * Reply holding the group's containers. The list is set once through the constructor and exposed
 * read-only afterwards, though the list object itself can still be changed.
 */
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetContainersListResponse
    {
        public GetContainersListResponse(List<ContainerModel> containers)
        {
            Containers = containers;
        }
        public List<ContainerModel> Containers { get; }

        /// <summary>
        /// PerformerDateTime is held as a string, so it cannot be compared or sorted as a date
        /// without parsing.
        /// </summary>
        public class ContainerModel
        {
            public string Barcode { get; set; }
            public string CurrentLocation { get; set; }
            public string PerformerDateTime { get; set; }
            public string PerformerUserName { get; set; }
        }
    }
}
