/*
 * Adds an Authorization header to requests, using either a fixed token or one fetched through the
 * client-credentials grant. Authenticate calls GetToken, which reuses the cached token while its
 * expiry lies ahead of the time service's clock. Otherwise GetToken posts to the token URL through
 * the same HttpClientService. The token, its type and its expiry are instance state that each
 * refresh overwrites.
 */
using EasyStorage.Common.Infrastructure.Time;
using System.Net;

namespace EasyStorage.Common.Infrastructure.HttpClient.Authenticator
{
    public class OAuthTokenAuthenticator : IHttpClientAuthenticator
    {
        private readonly string _accessTokenUrl;
        private readonly string _clientId;
        private readonly string _clientSecret;
        private string _token;
        private readonly ITimeService _timeService;
        private string _tokenType = "Bearer";
        private DateTime _expirationDate;

        /// <summary>
        /// With a fixed token the expiry is MaxValue, so GetToken never requests a new token and
        /// the type stays "Bearer".
        /// </summary>
        public OAuthTokenAuthenticator(string staticToken, ITimeService timeService)
        {
            if (string.IsNullOrEmpty(staticToken))
            {
                throw new ArgumentNullException(nameof(staticToken));
            }
            _token = staticToken;
            _timeService = timeService;
            _expirationDate = DateTime.MaxValue;
        }

        /// <summary>
        /// The expiry starts at MinValue, so the first call always fetches a token.
        /// </summary>
        public OAuthTokenAuthenticator(string accessTokenUrl, string clientId, string clientSecret, ITimeService timeService)
        {
            if (string.IsNullOrEmpty(accessTokenUrl))
            {
                throw new ArgumentNullException(nameof(accessTokenUrl));
            }
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentNullException(nameof(clientId));
            }
            if (string.IsNullOrEmpty(clientSecret))
            {
                throw new ArgumentNullException(nameof(clientSecret));
            }

            _accessTokenUrl = accessTokenUrl;
            _clientId = clientId;
            _clientSecret = clientSecret;
            _expirationDate = DateTime.MinValue;
            _timeService = timeService;
        }

        #region Inner Types

        /// <summary>
        /// The property names match the JSON field names of the token request. The grant type and
        /// scope are fixed.
        /// </summary>
        public class AccessTokenRequest
        {
            public string grant_type => "client_credentials";
            public string? client_id { get; set; }
            public string? client_secret { get; set; }
            public string scope => "READWRITE";
        }

        public class AccessTokenResponse
        {
            public string? token_type { get; set; }
            public int expires_in { get; set; }
            public string? access_token { get; set; }
        }

        #endregion

        private async Task<string> GetToken(HttpClientService httpClient, CancellationToken cancellationToken)
        {
            if (_expirationDate > _timeService.GetCurrentDateTime())
            {
                return _tokenType + " " + _token;
            }

            var request = HttpClientRequest.Create()
                .SetResource(_accessTokenUrl)
                .SetMethodPost()
                .SetAuthorizeRequest(false)
                .AddJsonBody(new AccessTokenRequest
                {
                    client_id = _clientId,
                    client_secret = _clientSecret
                });
            
            var result = await httpClient.Execute<AccessTokenResponse>(request, cancellationToken);
            // On failure nothing cached is changed, so the next call tries the request again.
            if (result.Failed() || result.ResponseData.access_token == null)
            {
                throw new Exception(result.FormatErrorForClient());
            }

            // The token is treated as expiring one minute early. For example, expires_in 3600
            // gives 59 minutes of reuse. Any expires_in below 60 means every call fetches a new
            // token.
            _expirationDate = _timeService.GetCurrentDateTime().AddMinutes(-1).AddSeconds(result.ResponseData.expires_in);
            _token = result.ResponseData.access_token;
            _tokenType = result.ResponseData.token_type;
            return _tokenType + " " + _token;
        }

        public async Task Authenticate(IHttpClientRequest request, HttpClientService httpClient, CancellationToken cancelToken)
        {
            var token = await GetToken(httpClient, cancelToken);
            request.AddHeader("Authorization", token);
        }
    }
}
