/*
 * Pairs newest-version metadata with a URL named LatestVersionUrl.
 */
namespace EasyStorage.Common.Infrastructure.Update;

public class VersionToUpdateModel
{
    public LatestVersionMetadataModel LatestVersionMetadata { get; set; }
    public string LatestVersionUrl { get; set; }
}
