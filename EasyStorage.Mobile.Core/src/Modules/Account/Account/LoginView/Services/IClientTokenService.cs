/*
 * Declares async token requests that return HttpResult wrappers. One takes a username and
 * password, one also accepts legal documents by id, and one exchanges an admin SSO code.
 * legalDocumentIds may be null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;

public interface IClientTokenService
{
    Task<HttpResult<GetTokenResponse>> GetToken(string username, string password);
    Task<HttpResult<GetTokenResponse>> GetTokenAndAcceptLegalDocuments(string username, string password, List<Guid>? legalDocumentIds = null);
    Task<HttpResult<GetAdminSsoTokenResponse>> GetAdminSsoToken(string code);
}
