/*
 * Reply listing the sales offered for grouping. Sales starts as an empty list, so a reply with no
 * sales can be enumerated without a null check.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Sale.Sale;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView
{
    public class GetMultiPickSalesToGroupResponse
    {
        public List<SaleToGroup> Sales { get; set; } = new List<SaleToGroup>();
    }
    /// <summary>
    /// Declared at namespace level next to the response, it describes one sale by id, references,
    /// number, state, customer reference and weight.
    /// </summary>
    public class SaleToGroup
    {
        public Guid Id { get; set; }

        public string Reference { get; set; }

        public string ReferenceNumber { get; set; }

        public string SaleNumber { get; set; }

        public SaleState SaleStateId { get; set; }

        public string InvoiceCustomerReference { get; set; }

        public double Weight { get; set; }
    }
}
