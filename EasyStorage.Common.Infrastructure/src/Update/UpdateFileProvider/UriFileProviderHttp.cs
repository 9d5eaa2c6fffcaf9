/*
 * Downloads from a web address through a client from the shared factory, handing each received
 * chunk, its size and the total size (null when unknown) to the caller's callback.
 */
using EasyStorage.Common.Infrastructure.HttpClient;

namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public class UriFileProviderHttp: IUriFileProvider
{
    private readonly HttpClientServiceFactory _httpClientServiceFactory;
    public UriFileProviderHttp(HttpClientServiceFactory httpClientServiceFactory)
    {
        _httpClientServiceFactory = httpClientServiceFactory;
    }

    public async Task DownloadFile(Uri uri, Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken, string? contentType)
    {
        // The client is requested by the full absolute URI, and a default request with no extra
        // settings is sent. The callback and content type are passed straight through.
        var httpClient = _httpClientServiceFactory.GetClient(uri.AbsoluteUri);
        var request = HttpClientRequest.Create();
        await httpClient.DownloadFile(request, async (buffer, bufferSize, totalContentSizeBytes) =>
        {
            await downloadBufferCallback.Invoke(buffer, bufferSize, totalContentSizeBytes);
        }, cancellationToken, 102400, contentType);
    }
}
