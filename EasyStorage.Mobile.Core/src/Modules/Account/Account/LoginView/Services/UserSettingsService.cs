/*
 * Reads and saves a user's mobile settings through the mobile API, taking a client from
 * HttpApiClientFactory on each call. Reading uses the unauthorized client, while saving uses the
 * authorized one. Both methods return the HttpResult from Execute as it is, without checking for
 * success.
 */
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;

public class UserSettingsService : IUserSettingsService
{
    private readonly HttpApiClientFactory _httpApiClientFactory;

    public UserSettingsService(HttpApiClientFactory httpApiClientFactory)
    {
        _httpApiClientFactory = httpApiClientFactory;
    }

    public async Task<HttpResult<GetUserMobileSettingsResponse>> GetUserSettings(GetUserSettingsRequest request)
    {
        var httpApiClient = _httpApiClientFactory.GetMobileApiNotAuthorizedClient();
        return await httpApiClient.Execute(request);
    }

    public async Task<HttpResult<SaveUserMobileSettingsResponse>> SaveCurrentUserSettings(System.Guid userId,
        int? receiveZoneId,
        int? controlZoneId)
    {
        var httpApiClient = _httpApiClientFactory.GetMobileApiAuthorizedClient();
        // The user id and both optional zone ids go into a single request, and null zone ids are
        // passed through unchanged.
        var saveCloudUserSettingsRequest = new SaveUserSettingsRequest(userId, receiveZoneId, controlZoneId);
        return await httpApiClient.Execute(saveCloudUserSettingsRequest);
    }
}
