/*
 * Requests authentication tokens from the mobile API for the login flow. Each method gets a
 * not-authorized client from the injected factory, sends one request object and returns the
 * resulting HttpResult unchanged, so checking success and handling errors fall to the caller. A
 * password login can also carry the IDs of legal documents the user accepts. An admin SSO code is
 * exchanged for a token through a separate request type.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services
{
    public class ClientTokenService : IClientTokenService
    {
        private readonly HttpApiClientFactory _httpApiClientFactory;

        public ClientTokenService(HttpApiClientFactory httpApiClientFactory)
        {
            _httpApiClientFactory = httpApiClientFactory;
        }

        public async Task<HttpResult<GetTokenResponse>> GetToken(string username, string password)
        {
            var client = _httpApiClientFactory.GetMobileApiNotAuthorizedClient();

            var response = await client.Execute(new GetTokenRequest
            {
                UserName = username,
                Password = password
            });

            return response;
        }

        /// <summary>
        /// Sends the same request as GetToken but also fills LegalDocumentIds; when the argument is
        /// omitted, that property is set to null.
        /// </summary>
        public async Task<HttpResult<GetTokenResponse>> GetTokenAndAcceptLegalDocuments(string username, string password, List<Guid> legalDocumentIds = null)
        {
            var client = _httpApiClientFactory.GetMobileApiNotAuthorizedClient();

            var response = await client.Execute(new GetTokenRequest
            {
                UserName = username,
                Password = password,
                LegalDocumentIds = legalDocumentIds
            });

            return response;
        }

        public async Task<HttpResult<GetAdminSsoTokenResponse>> GetAdminSsoToken(string code)
        {
            var client = _httpApiClientFactory.GetMobileApiNotAuthorizedClient();

            var response = await client.Execute(new GetAdminSsoTokenRequest
            {
                Code = code
            });

            return response;
        }
    }
}
