/*
 * Streams an update file from a local path or a web address into the caller's stream, reporting
 * whole-percent progress after each chunk is written.
 */
using EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

namespace EasyStorage.Common.Infrastructure.Update
{
    public class AppUpdateDownloadService
    {
        private readonly UriFileProviderService _uriFileProviderService;
        public AppUpdateDownloadService(UriFileProviderService uriFileProviderService)
        {
            _uriFileProviderService = uriFileProviderService;
        }

        public async Task DownloadLatestVersion(string url, Stream stream, CancellationToken cancellationToken, string? contentType, Func<long, Task>? onProgres = null)
        {
            long alreadyDownloadedBytes = 0;

            await _uriFileProviderService.DownloadFile(new Uri(url), async (buffer, bufferSize, totalContentSizeBytes) =>
            {
                await stream.WriteAsync(buffer, 0, bufferSize, cancellationToken);
                alreadyDownloadedBytes += bufferSize;

                // Progress is the cumulative byte count times 100 over the total, in integer math,
                // so 51200 of 204800 bytes gives 25. An unknown total makes this null, which is
                // reported as 0.
                long? progressInPercent = (alreadyDownloadedBytes * 100 / totalContentSizeBytes);

                if (onProgres is not null) await onProgres.Invoke(progressInPercent.GetValueOrDefault());
            }, cancellationToken, contentType);
        }
    }
}
