/*
 * Sends requests built with CreateRequest, or EasyStorage API requests, and returns their results.
 * Authentication, cookies and file downloads are set up through the same service.
 */
using System.Net;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.HttpClient.Authenticator;
using EasyStorage.Common.Infrastructure.RequestErrors;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public interface IHttpClientService
    {
        /// <summary>
        /// bytesRead tells how much of buffer to use, and contentLength is nullable for a response
        /// that states no length.
        /// </summary>
        delegate Task DownloadBufferCallback(byte[] buffer, int bytesRead, long? contentLength);

        /// <summary>
        /// This overload fixes the error type to NoRequestException and takes no error handler.
        /// </summary>
        Task<HttpResult<TResponse>> Execute<TResponse>(EasyStorageApiRequest<TResponse, NoRequestException> request, CancellationToken cancellationToken = default)
            where TResponse : class;

        /// <summary>
        /// The handler's exception type must match the request's, and both must derive from
        /// RequestException, so a request can only be paired with a handler for its own kind of
        /// error.
        /// </summary>
        Task<HttpResult<TResponse>> Execute<TResponse, TBaseRequestException>(
            EasyStorageApiRequest<TResponse, TBaseRequestException> request,
            IRequestErrorHandler<TBaseRequestException> errorHandler,
            CancellationToken cancellationToken = default)
            where TResponse : class
            where TBaseRequestException : RequestException;

        /// <summary>
        /// Unlike the API overloads, TResponse has no class constraint here.
        /// </summary>
        Task<HttpResult<TResponse>> Execute<TResponse>(IHttpClientRequest request, CancellationToken cancellationToken = default);

        IHttpClientService AddHttpBasicAuthentication(string userName, string password);

        /// <summary>
        /// This overload takes a token ready to use; the next one takes an access token URL with
        /// client id and secret instead.
        /// </summary>
        IHttpClientService AddOauthTokenAuthentication(string token);

        IHttpClientService AddOauthTokenAuthentication(string accessTokenUrl, string clientId, string clientSecret);

        IHttpClientService AddCustomAuthenticator(IHttpClientAuthenticator authenticator);

        /// <summary>
        /// The whole file comes back as one byte array in memory, while the other overload hands
        /// the data to a callback.
        /// </summary>
        Task<byte[]> DownloadFile(IHttpClientRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// The default buffer is 102400 bytes (100 KiB), and here the cancellation token is
        /// optional.
        /// </summary>
        Task DownloadFile(IHttpClientRequest request, DownloadBufferCallback downloadBufferCallback, CancellationToken cancellationToken = default, int bufferSize = 102400, string? contentType = null);

        IHttpClientRequest CreateRequest();

        /// <summary>
        /// The container is nullable, so null is accepted.
        /// </summary>
        IHttpClientService SetCookieContainer(CookieContainer? container);
    }
}
