using System;
using System.IO.Compression;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class ZipArchiveExtensions
    {
        /// <summary>
        /// Extracts the contents of a zip archive to a directory, and optionally specifies whether to overwrite existing files with the same name as the files extracted from the archive.
        /// </summary>
        /// <param name="archive">The zip archive.</param>
        /// <param name="destinationDirectoryName">The path to the directory on the file system. The directory is created, if it does not already exist.</param>
        /// <param name="overwrite"><c>true</c> to overwrite existing files on the file system if the files with the same name as entries in the zip archive already exist in the directory; otherwise, <c>false</c>.</param>
        public static void ExtractToDirectory(this System.IO.Compression.ZipArchive archive, string destinationDirectoryName, bool overwrite)
        {
            if (!overwrite)
            {
                archive.ExtractToDirectory(destinationDirectoryName);
                return;
            }

            var directory = System.IO.Directory.CreateDirectory(destinationDirectoryName);
            string destinationDirectoryFullPath = directory.FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;

            foreach (var file in archive.Entries)
            {
                var completeFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(destinationDirectoryFullPath, file.FullName));

                if (!completeFileName.StartsWith(destinationDirectoryFullPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new System.IO.IOException(
                        "Trying to extract file outside of destination directory. " +
                        "See this link for more info: https://snyk.io/research/zip-slip-vulnerability");
                }

                if (string.IsNullOrWhiteSpace(file.Name))
                {
                    // assuming Empty for Directory
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(completeFileName));
                    continue;
                }

                var directoryName = System.IO.Path.GetDirectoryName(completeFileName);

                if (!System.IO.Directory.Exists(directoryName))
                {
                    System.IO.Directory.CreateDirectory(directoryName);
                }

                file.ExtractToFile(completeFileName, overwrite: true);
            }
        }
    }
}
