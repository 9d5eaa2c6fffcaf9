/*
 * Reads the file at a URI and hands it on buffer by buffer: the buffer, the bytes read into it and
 * the whole length where it is known.
 */
namespace EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;

public interface IUriFileProvider
{
    Task DownloadFile(Uri uri, Func<byte[], int, long?, Task> downloadBufferCallback,
        CancellationToken cancellationToken, string? contentType = null);
}
