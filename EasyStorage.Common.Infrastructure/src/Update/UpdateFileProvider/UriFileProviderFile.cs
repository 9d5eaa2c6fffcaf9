/*
 * Reads a local file into one reused 102400-byte buffer and passes each chunk, its valid byte
 * count and the file length to the callback.
 */
namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public class UriFileProviderFile: IUriFileProvider
{
    public async Task DownloadFile(Uri uri, Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken, string? contentType = null)
    {
        using var fileStream = System.IO.File.OpenRead(uri.LocalPath);
        
        var defaultBufferSize = 102400;
        
        var buffer = new byte[defaultBufferSize];

        int currentBufferSize = 0;
        // ReadAsync returns 0 only at end of file, and the next pass overwrites the buffer, so the
        // callback must finish with it before returning.
        while ((currentBufferSize = await fileStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
        {
            await downloadBufferCallback.Invoke(buffer, currentBufferSize, fileStream.Length);
        }
    }
}
