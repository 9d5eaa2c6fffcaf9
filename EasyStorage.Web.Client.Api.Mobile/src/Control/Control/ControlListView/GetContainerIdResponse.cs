/*
 * The answer to a container lookup by barcode; ContainerId may be null.
 */
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView
{
    public class GetContainerIdResponse
    {
        public Guid? ContainerId { get; set; }
    }
}
