/*
 * Holds the access token returned for an admin SSO code request.
 */
namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class GetAdminSsoTokenResponse
    {
        public string AccessToken { get; set; }
    }
}
