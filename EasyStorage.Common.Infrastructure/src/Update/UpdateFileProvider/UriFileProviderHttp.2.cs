/*
 * Downloads a URI through a client from HttpClientServiceFactory and forwards each received chunk,
 * its size and the total size to the caller's callback unchanged.
 */
using EasyStorage.Common.Infrastructure.HttpClient;

namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public class UriFileProviderHttp : IUriFileProvider
{
    private readonly HttpClientServiceFactory _httpClientServiceFactory;

    public UriFileProviderHttp(HttpClientServiceFactory httpClientServiceFactory)
    {
        _httpClientServiceFactory = httpClientServiceFactory;
    }

    public async Task DownloadFile(
        Uri uri,
        Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken,
        string contentType)
    {
        // The client is requested using the full absolute URI string.
        var client = _httpClientServiceFactory.GetClient(uri.AbsoluteUri);
        var request = HttpClientRequest.Create();

        // The lambda only awaits the caller's callback, and contentType is passed on by name.
        await client.DownloadFile(request, async (buffer, bufferSize, totalContentSizeBytes) =>
        {
            await downloadBufferCallback(buffer, bufferSize, totalContentSizeBytes);
        }, cancellationToken, contentType: contentType);
    }
}
