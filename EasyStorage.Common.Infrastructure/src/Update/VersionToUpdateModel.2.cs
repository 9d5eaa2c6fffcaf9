/*
 * Holds latest-version metadata together with a URL string.
 */
namespace EasyStorage.Common.Infrastructure.Update;

public class VersionToUpdateModel
{
    public LatestVersionMetadataModel LatestVersionMetadata { get; set; }

    public string LatestVersionUrl { get; set; }
}
