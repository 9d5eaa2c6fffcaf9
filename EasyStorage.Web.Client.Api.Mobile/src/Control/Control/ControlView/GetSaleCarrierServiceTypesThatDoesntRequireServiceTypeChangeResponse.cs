/*
 * Lists carrier service types as pairs of an id and a short name, under a property whose name
 * mentions dimensions that the model does not carry.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeResponse
    {
        public List<CarrierServiceTypeModel> CarrierServiceTypeWithDimensions { get; set; }

        public class CarrierServiceTypeModel
        {
            public Guid Id { get; set; }
            public string ShortName { get; set; }
        }
    }
}
