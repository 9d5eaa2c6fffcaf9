/*
 * Declares fetching a user's mobile settings from a request object. It also declares saving the
 * current user's receive and control zone ids, either of which may be null.
 */
using System;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;

public interface IUserSettingsService
{
    Task<HttpResult<GetUserMobileSettingsResponse>> GetUserSettings(GetUserSettingsRequest request);
    Task<HttpResult<SaveUserMobileSettingsResponse>> SaveCurrentUserSettings(Guid userId, int? receiveZoneId, int? controlZoneId);
}
