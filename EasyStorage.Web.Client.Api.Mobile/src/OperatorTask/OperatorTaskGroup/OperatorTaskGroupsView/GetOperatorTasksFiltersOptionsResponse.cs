/*
 * Reply with the filter options for carriers, sale sources and sale tags. Each list is null unless
 * set, and each entry is an id plus a name.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    public class GetOperatorTasksFiltersOptionsResponse
    {
        public List<OperatorTasksFiltersCarrierModel> Carriers { get; set; }

        public List<OperatorTaskFiltersSalesSourceModel> SaleSources { get; set; }

        public List<OperatorTaskFiltersSalesTagModel> SaleTags { get; set; }

        /// <summary>
        /// The three derived classes add no members; they only give each list its own element type
        /// on top of the shared Id and Name.
        /// </summary>
        public class OperatorTaskFiltersModelBase
        {
            public Guid Id { get; set; }
            public string Name { get; set; }  
        }

        public class OperatorTasksFiltersCarrierModel : OperatorTaskFiltersModelBase
        {
        }   

        public class OperatorTaskFiltersSalesSourceModel : OperatorTaskFiltersModelBase
        {
        }

        public class OperatorTaskFiltersSalesTagModel : OperatorTaskFiltersModelBase
        {
        }
    }
}
