/*
 * Adds authentication to a request before the HTTP client sends it.
 */
namespace EasyStorage.Common.Infrastructure.HttpClient.Authenticator;

public interface IHttpClientAuthenticator
{
    Task Authenticate(IHttpClientRequest request, HttpClientService httpClient, CancellationToken cancelToken);
}
