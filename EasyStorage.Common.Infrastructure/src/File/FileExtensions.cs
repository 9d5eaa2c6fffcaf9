/*
 * Holds a downloadable file's content together with its name, content type and version, plus
 * extension constants and a helper that picks a temporary file path.
 */
namespace EasyStorage.Common.Infrastructure.File
{
    public class FileDownloadModel<T>
    {
        public T Content { get; set; } = default!;
        public string FileName { get; set; } = default!;
        public string FileContentType { get; set; } = default!;
        public string Version { get; set; } = default!;
    }

    public class FileExtensions
    {
        public const string Xlsx = "xlsx";
        public const string Csv = "csv";
        public const string Tmp = "tmp";


        /// <summary>
        /// This only builds a FileInfo with a random name in the system temp folder; no file is
        /// created on disk.
        /// </summary>
        public static FileInfo GenerateTempFile() =>
            new FileInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
    }
}
