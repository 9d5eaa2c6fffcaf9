/*
 * Builds a version description from the assembly holding this class, or loads one from a JSON
 * file. The JSON route reads the file synchronously and returns an already-completed task.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Json;

namespace EasyStorage.Common.Infrastructure.AppVersion
{
    public class AppVersionService
    {
        private readonly DefaultJsonService JsonService;

        public AppVersionService(DefaultJsonService jsonService)
        {
            JsonService = jsonService;
        }

        public AppVersionModel GetVersion()
        {
            var entryAssembly = Assembly.GetExecutingAssembly();
            var version = entryAssembly.GetName().Version;
            var informationalVersion = entryAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()!.InformationalVersion;
            return new AppVersionModel()
            {
                Major = version!.Major,
                Minor = version.Minor,
                Build = version.Build,
                Revision = version.Revision,
                ShortVersion = $"{version.Major}.{version.Minor}.{version.Build}",
                BranchName = informationalVersion.Split('+').Length == 2 ? informationalVersion.Split('+')[0].Split('-').Skip(1).JoinByIfNotNull("-") : null,
                InformationalVersion = informationalVersion
            };
        }

        public Task<AppVersionModel> GetVersionFromJsonFile(string versionFilePath)
        {
            return Task.FromResult(JsonService.Deserialize<AppVersionModel>(System.IO.File.ReadAllText(versionFilePath)));
        }
    }
}
