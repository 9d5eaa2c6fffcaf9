/*
 * Reply listing the containers on a location, each by barcode and Guid; the list is null unless
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class GetContainersOnLocationResponse
    {
        public List<ContainerOnLocationModel> ContainersOnLocation { get; set; }

        public class ContainerOnLocationModel
        {
            public string Barcode { get; set; }

            public Guid Id { get; set; }
        }
    }
}
