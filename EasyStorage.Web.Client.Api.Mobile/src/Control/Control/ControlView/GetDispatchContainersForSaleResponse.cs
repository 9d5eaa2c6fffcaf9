/*
 * Returns the containers as DispatchedContainer rows. Each row holds an id and barcodes, the
 * picker's name and a beginner flag, a decimal product weight, and boolean flags for the dispatch
 * zone, finishing and quantity after control.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetDispatchContainersForSaleResponse
    {
        public List<DispatchedContainer> Containers { get; set; }

        public class DispatchedContainer
        {
            public Guid Id { get; set; }
            public string Barcode { get; set; }
            public string LocationBarcode { get; set; }
            public string PickerName { get; set; }
            public bool PickedByBeginnerOperator { get; set; }
            public decimal ContainerProductsWeight { get; set; }
            public bool ContainerInDispatchZoneType { get; set; }
            public bool IsFinished { get; set; }
            /// <summary>
            /// Nothing here links DifferenceInQuantityAfterControl to the less and greater flags,
            /// so read each of the three flags on its own.
            /// </summary>
            public bool LessQuantityAfterControl { get; set; }
            public bool GreaterQuantityAfterControl { get; set; }
            public bool DifferenceInQuantityAfterControl { get; set; }
        }
    }
}
