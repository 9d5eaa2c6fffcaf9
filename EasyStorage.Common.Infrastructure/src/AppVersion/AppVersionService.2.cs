/*
 * Builds a version model either from the executing assembly's version numbers and informational
 * version, or by deserializing a JSON file with the injected JSON service.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Common.Infrastructure.AppVersion;

public class AppVersionService
{
    private readonly DefaultJsonService jsonService;

    public AppVersionService(DefaultJsonService jsonService) =>
        this.jsonService = jsonService;

    public AppVersionModel GetVersion()
    {
        // This reads the assembly that contains this code, which may not be the process's entry
        // assembly.
        var assembly = Assembly.GetExecutingAssembly();
        var assemblyVer = assembly.GetName().Version;
        var informationalVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        // BranchName needs exactly one '+'. For "1.2.3-feature-x+abc", the text before '+' is
        // split on '-', "1.2.3" is skipped, and "feature-x" remains.
        return new AppVersionModel
        {
            Major = assemblyVer.Major,
            Minor = assemblyVer.Minor,
            Build = assemblyVer.Build,
            Revision = assemblyVer.Revision,
            ShortVersion = $"{assemblyVer.Major}.{assemblyVer.Minor}.{assemblyVer.Build}",
            BranchName = informationalVersion.Split('+').Length == 2
                ? informationalVersion.Split('+')[0].Split('-').Skip(1).JoinByIfNotNull("-")
                : null,
            InformationalVersion = informationalVersion
        };
    }

    /// <summary>
    /// Reading and parsing happen synchronously, so errors are thrown from the call itself rather
    /// than through the returned task.
    /// </summary>
    public Task<AppVersionModel> GetVersionFromJsonFile(string versionFilePath) =>
        Task.FromResult(jsonService.Deserialize<AppVersionModel>(File.ReadAllText(versionFilePath)));
}
