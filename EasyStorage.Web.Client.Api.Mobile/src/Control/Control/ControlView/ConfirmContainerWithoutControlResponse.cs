/*
 * Reply holding one flag that tells whether the container was confirmed.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class ConfirmContainerWithoutControlResponse
    {
        public bool IsConfirmed { get; set; }
    }
}
