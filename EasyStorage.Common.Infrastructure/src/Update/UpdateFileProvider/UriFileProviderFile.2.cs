/*
 * Reads the local file at the URI's LocalPath in chunks, passing each chunk, its byte count and
 * the file's total length to the callback.
 */
namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public class UriFileProviderFile : IUriFileProvider
{
    public async Task DownloadFile(
        Uri uri,
        Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken,
        string contentType = null)
    {
        using (var fileStream = File.OpenRead(uri.LocalPath))
        {
            // The 102,400-byte buffer is reused for every chunk, so the callback must consume the
            // bytes before it returns.
            var buffer = new byte[102400];
            int bytesRead;
            while ((bytesRead = await fileStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
            {
                // Only the first bytesRead bytes of the buffer are valid on each call.
                await downloadBufferCallback(buffer, bytesRead, fileStream.Length);
            }
        }
    }
}
