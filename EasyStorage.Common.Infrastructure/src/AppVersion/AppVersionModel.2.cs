/*
 * Holds the parts of an application version plus a branch name, and builds two display strings
 * that join the branch and ShortVersion in opposite orders.
 */
namespace EasyStorage.Common.Infrastructure.AppVersion
{
    public class AppVersionModel
    {
        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }

        public int Revision { get; set; }

        public string InformationalVersion { get; set; }

        public string ShortVersion { get; set; }

        public string BranchName { get; set; }

        public string BranchNameWithShortVersion
        {
            get
            {
                // Example: BranchName "dev" and ShortVersion "1.2.3" give "dev-1.2.3"; a null,
                // empty or whitespace branch yields ShortVersion alone.
                if (string.IsNullOrWhiteSpace(BranchName))
                {
                    return ShortVersion;
                }

                return $"{BranchName}-{ShortVersion}";
            }
        }

        public string ShortVersionWithBranchName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(BranchName))
                {
                    return ShortVersion;
                }

                // The same example gives "1.2.3-dev".
                return $"{ShortVersion}-{BranchName}";
            }
        }
    }
}
