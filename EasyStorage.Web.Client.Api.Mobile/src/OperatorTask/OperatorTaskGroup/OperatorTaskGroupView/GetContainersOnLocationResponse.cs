/*
 * Reply listing containers by id and barcode; Containers has no initializer and is null unless
 * set.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetContainersOnLocationResponse
    {
        public List<Container> Containers { get; set; }

        public class Container { 

            public Guid Id { get; set; }
            public string Barcode { get; set; }
        }
    }
}
