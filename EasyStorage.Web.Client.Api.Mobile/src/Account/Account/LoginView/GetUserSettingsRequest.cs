/*
 * Asks the mobile API for a user's mobile settings by user name; the answer is a
 * GetUserMobileSettingsResponse holding the two zone ids.
 */
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class GetUserSettingsRequest : EasyStorageApiRequest<GetUserMobileSettingsResponse>
    {
        public string UserName { get; }

        public GetUserSettingsRequest(string userName)
        {
            UserName = userName;
        }
    }
}
