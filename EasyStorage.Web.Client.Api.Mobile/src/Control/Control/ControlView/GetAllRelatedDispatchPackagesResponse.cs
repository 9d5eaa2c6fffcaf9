/*
 * A list of related dispatch packages, each with its id, number, total weight in kilograms and
 * weight unit symbol.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetAllRelatedDispatchPackagesResponse
    {
        public List<DispatchPackageModel> RelatedDispatchPackages { get; set; }

        public class DispatchPackageModel
        {
            public Guid DispatchPackageId { get; set; }
            public string DispatchPackageNumber { get; set; }
            public decimal TotalWeightKg { get; set; }
            public string WeightUnitSymbol { get; set; }
        }
    }
}
