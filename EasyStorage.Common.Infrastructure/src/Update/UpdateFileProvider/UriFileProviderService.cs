/*
 * Picks how an update is fetched: URIs with the file scheme are read from disk, and all others go
 * over HTTP. A new provider is made on every call, so no state is kept between downloads.
 */
using EasyStorage.Common.Infrastructure.HttpClient;

namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public class UriFileProviderService
{
    private readonly HttpClientServiceFactory? _httpClientServiceFactory;

    public UriFileProviderService(HttpClientServiceFactory httpClientServiceFactory)
    {
        _httpClientServiceFactory = httpClientServiceFactory;
    }
    public Task DownloadFile(Uri uri, Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken, string? contentType = null)
    {
        if (uri.IsFile)
        {
            return new UriFileProviderFile().DownloadFile(uri, downloadBufferCallback, cancellationToken, contentType);
        }

        // The factory is needed only on this branch, so file downloads work without it.
        return new UriFileProviderHttp(_httpClientServiceFactory!).DownloadFile(uri, downloadBufferCallback, cancellationToken, contentType);
    }
}
