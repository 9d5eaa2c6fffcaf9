/*
 * Holds a dispatch package's id, its number and a decimal total weight, all settable, with no
 * logic.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetDefaultDispatchPackageResponse
    {
        public Guid DispatchPackageId { get; set; }
        public string DispatchPackageNumber { get; set; }
        public decimal TotalWeight { get; set; }
    }
}
