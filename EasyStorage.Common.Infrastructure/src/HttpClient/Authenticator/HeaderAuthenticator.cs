/*
 * Adds one header, whose name and value are fixed at construction, to every outgoing request the
 * authenticator is given.
 */
using System.Threading;
using System.Threading.Tasks;

namespace EasyStorage.Common.Infrastructure.HttpClient.Authenticator;

public class HeaderAuthenticator : IHttpClientAuthenticator
{
    private readonly string _headerName;

    private readonly string _value;

    public HeaderAuthenticator(string headerName, string value)
    {
        _headerName = headerName;
        _value = value;
    }

    public Task Authenticate(IHttpClientRequest request, HttpClientService httpClient,
        CancellationToken cancelToken)
    {
        // The same stored pair is reused unchanged for each request.
        request.AddHeader(_headerName, _value);

        // No asynchronous work happens, so an already completed task is returned.
        return Task.CompletedTask;
    }
}
