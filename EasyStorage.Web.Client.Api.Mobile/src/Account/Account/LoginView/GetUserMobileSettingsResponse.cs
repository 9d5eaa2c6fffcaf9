/*
 * Mobile settings of a user: a receive zone id and a control zone id, each of which may be null.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class GetUserMobileSettingsResponse
    {
        public int? ReceiveZoneId { get; set; }
        public int? ControlZoneId { get; set; }
    }
}
