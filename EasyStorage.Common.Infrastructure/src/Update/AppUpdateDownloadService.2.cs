/*
 * Streams a file from a URL into the caller's stream through UriFileProviderService, reporting
 * whole-number percent progress after each chunk is written.
 */
using EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

namespace EasyStorage.Common.Infrastructure.Update;

public class AppUpdateDownloadService
{
    private readonly UriFileProviderService _uriFileProviderService;

    public AppUpdateDownloadService(UriFileProviderService uriFileProviderService)
    {
        _uriFileProviderService = uriFileProviderService;
    }

    public async Task DownloadLatestVersion(
        string url,
        Stream stream,
        CancellationToken cancellationToken,
        string contentType,
        Func<long, Task> onProgres = null)
    {
        // Captured by the callback, this accumulates across chunks.
        var alreadyDownloadedBytes = 0L;

        await _uriFileProviderService.DownloadFile(new Uri(url), async (buffer, bufferSize, totalContentSizeBytes) =>
        {
            // Only bufferSize bytes are written, because the buffer may be only partly filled.
            await stream.WriteAsync(buffer, 0, bufferSize, cancellationToken);

            alreadyDownloadedBytes += bufferSize;
            // This is integer percent: 51,200 of 204,800 bytes gives 25. An unknown total makes
            // progress null, which is reported as 0.
            var progress = (alreadyDownloadedBytes * 100) / totalContentSizeBytes;
            if (onProgres != null)
                await onProgres(progress ?? 0);
        }, cancellationToken, contentType);
    }
}
