/*
 * Holds a file name and an app version model.
 */
using EasyStorage.Common.Infrastructure.AppVersion;

namespace EasyStorage.Common.Infrastructure.Update;

public class LatestVersionMetadataModel
{
    public string FileName { get; set; }

    public AppVersionModel AppVersion { get; set; }
}
