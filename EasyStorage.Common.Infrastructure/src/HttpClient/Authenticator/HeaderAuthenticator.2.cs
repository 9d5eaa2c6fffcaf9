/*
 * Adds one header to every request it authenticates, using the name and value set at construction,
 * and finishes synchronously with an already-completed task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace EasyStorage.Common.Infrastructure.HttpClient.Authenticator
{
    /// <summary>
    ///     Authenticator that authenticates using a header name and value in the request
    /// </summary>
    public class HeaderAuthenticator : IHttpClientAuthenticator
    {
        private readonly string _headerName;
        private readonly string value;

        /// <summary>
        ///     Create a new Header authenticator using the specified header name and value that authenticates
        ///     using a header in the request
        /// </summary>
        public HeaderAuthenticator(string headerName, string value)
        {
            _headerName = headerName;
            this.value = value;
        }

        /// <inheritdoc />
        public Task Authenticate(IHttpClientRequest request, HttpClientService httpClient, CancellationToken cancelToken)
        {
            // Each call passes the same name and value, so authenticating one request twice calls
            // AddHeader twice with identical arguments.
            request.AddHeader(_headerName, value);
            // The header is already on the request when this returns, so awaiting callers continue
            // at once.
            return Task.CompletedTask;
        }
    }
}
