/*
 * Chooses a provider on each call according to the URI: file URIs are read from disk, and anything
 * else goes over HTTP.
 */
using EasyStorage.Common.Infrastructure.HttpClient;

namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public class UriFileProviderService
{
    private readonly HttpClientServiceFactory _httpClientServiceFactory;

    public UriFileProviderService(HttpClientServiceFactory httpClientServiceFactory)
    {
        _httpClientServiceFactory = httpClientServiceFactory;
    }

    public Task DownloadFile(
        Uri uri,
        Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken,
        string contentType = null)
    {
        if (uri.IsFile)
            return new UriFileProviderFile().DownloadFile(uri, downloadBufferCallback, cancellationToken, contentType);

        return new UriFileProviderHttp(_httpClientServiceFactory)
            .DownloadFile(uri, downloadBufferCallback, cancellationToken, contentType);
    }
}
