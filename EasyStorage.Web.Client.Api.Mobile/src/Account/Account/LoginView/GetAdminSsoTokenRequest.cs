/*
 * A request that sends a code to the mobile API and gets back an admin access token in
 * GetAdminSsoTokenResponse.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class GetAdminSsoTokenRequest : EasyStorageApiRequest<GetAdminSsoTokenResponse>
    {
        public string Code { get; set; }
    }
}
