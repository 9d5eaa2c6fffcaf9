/*
 * Metadata of the newest release: its file name and its version.
 */
using EasyStorage.Common.Infrastructure.AppVersion;

namespace EasyStorage.Common.Infrastructure.Update
{
    public class LatestVersionMetadataModel
    {
        public string FileName { get; set; }
        public AppVersionModel AppVersion { get; set; }
    }
}
