/*
 * The answer to starting multi-pick control: a success flag plus a zone name.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView
{
    public class StartMultiPickControlResponse
    {
        public bool Success { get; set; }
        public string SingleControlZoneAssignedZoneName { get; set; }
    }
}
