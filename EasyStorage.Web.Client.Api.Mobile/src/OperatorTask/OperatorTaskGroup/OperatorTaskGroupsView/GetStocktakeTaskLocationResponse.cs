/*
 * Reply describing one location by id, barcode and warehouse name.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView
{
    public class GetStocktakeTaskLocationResponse
    {
        public Guid Id { get; set; }
        public string Barcode { get; set; }
        public string WarehouseName { get; set; }
    }
}
