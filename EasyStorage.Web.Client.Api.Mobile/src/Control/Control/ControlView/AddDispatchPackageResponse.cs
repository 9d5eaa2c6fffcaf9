/*
 * Reply to AddDispatchPackageRequest, giving the package id, the package number and the total
 * weight, all publicly settable.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class AddDispatchPackageResponse
    {
        public Guid DispatchPackageId { get; set; }
        public string DispatchPackageNumber { get; set; }
        public decimal TotalWeight { get; set; }
    }
}
