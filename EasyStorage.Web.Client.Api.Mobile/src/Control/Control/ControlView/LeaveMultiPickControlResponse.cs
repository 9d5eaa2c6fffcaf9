/*
 * Declares no members, so a reply of this type carries no data.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class LeaveMultiPickControlResponse
    {
    }
}
