/*
 * Holds the parts of an application version and builds two display strings from the short version
 * and branch name. Both fall back to the short version alone when the branch is blank.
 */
namespace EasyStorage.Common.Infrastructure.AppVersion;

public class AppVersionModel
{
    public int Major { get; set; }
    public int Minor { get; set; }
    public int Build { get; set; }
    public int Revision { get; set; }
    public string InformationalVersion { get; set; }
    public string ShortVersion { get; set; }
    public string BranchName { get; set; }

    /// <summary>
    /// With BranchName "main" and ShortVersion "1.2" this gives "main-1.2", while the property
    /// below gives "1.2-main".
    /// </summary>
    public string BranchNameWithShortVersion =>
        string.IsNullOrWhiteSpace(BranchName) ? ShortVersion : BranchName + "-" + ShortVersion;
    
    public string ShortVersionWithBranchName =>
        string.IsNullOrWhiteSpace(BranchName) ? ShortVersion : ShortVersion + "-" + BranchName;
}
