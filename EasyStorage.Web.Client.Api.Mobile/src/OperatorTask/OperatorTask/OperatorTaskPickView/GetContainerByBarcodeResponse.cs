/*
 * Container matched to a barcode: its Guid and the barcode text itself.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetContainerByBarcodeResponse
    {
        public Guid Id { get; set; }

        public string Barcode { get; set; }
    }
}
