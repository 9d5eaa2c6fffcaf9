/*
 * Keeps each configured integration's worker executables up to date in numbered folders under a
 * per-type workers directory, and reports the installed worker version.
 * DownloadAndInstallWorkerUpdates handles integrations listed in both the instance options and the
 * global configuration. For each one it asks the web API, without authorization, whether a newer
 * version exists for the installed version and environment. A newer version is downloaded as a
 * zip, extracted into the folder numbered one above the highest and stamped with version.json, and
 * then older folders are pruned. GetLatestWorkerVersion reads that version.json back, and the RPC
 * service also calls it for client details.
 */
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Update;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Http;
using EasyStorage.Integration.Desktop.Driver.Services.Workers;
using EasyStorage.Web.Api.Integration.Modules.Integration;
using EasyStorage.Web.Api.Integration.Modules.Integration.Integration;
using EasyStorage.Web.Api.Integration.Modules.Shared.Update;
using Microsoft.Extensions.Options;
using static EasyStorage.Web.Api.Integration.Modules.Integration.Integration.GetIntegrationSettingsRequest;

namespace EasyStorage.Integration.Desktop.Driver.Services.Update;

public class UpdateToNewVersionWorkersService
{
    /// <summary>
    /// The highest folder number and the four below it survive cleanup; for latest 7 that is 7, 6,
    /// 5, 4 and 3.
    /// </summary>
    private const int NumberOfWorkerVersionsToKeep = 5;
    private readonly AppUpdateDownloadService _appUpdateDownloadService;
    private readonly ILoggerService<UpdateToNewVersionWorkersService> _loggerService;
    private readonly IOptions<InstanceOptions> _instanceOptions;
    private readonly GlobalState _globalState;
    private readonly WorkerDirectoryService _workerDirectoryService;
    private readonly DefaultJsonService _jsonService;
    private readonly AppVersionService _appVersionService;
    private readonly HttpApiClientFactory _httpApiClientFactory;
    private readonly IOptions<EnvironmentOptions> _environmentOptions;

    public UpdateToNewVersionWorkersService(
        AppUpdateDownloadService appUpdateDownloadService,
        ILoggerService<UpdateToNewVersionWorkersService> loggerService,
        IOptions<InstanceOptions> instanceOptions,
        GlobalState globalState,
        WorkerDirectoryService workerDirectoryService,
        DefaultJsonService jsonService,
        AppVersionService appVersionService,
        HttpApiClientFactory httpApiClientFactory,
        IOptions<EnvironmentOptions> environmentOptions)
    {
        _appUpdateDownloadService = appUpdateDownloadService;
        _loggerService = loggerService;
        _instanceOptions = instanceOptions;
        _globalState = globalState;
        _workerDirectoryService = workerDirectoryService;
        _jsonService = jsonService;
        _appVersionService = appVersionService;
        _httpApiClientFactory = httpApiClientFactory;
        _environmentOptions = environmentOptions;
    }

    /// <summary>
    /// Nothing here catches exceptions, so a download, extraction or lookup failure for one
    /// integration ends the loop for the remaining ones. updateDownloadFolder has to exist for
    /// File.Open to create the zip in it.
    /// </summary>
    public async Task DownloadAndInstallWorkerUpdates(string updateDownloadFolder)
    {
        var configuredIntegrations = GetConfiguredIntegrations();
        foreach (var configuredIntegration in configuredIntegrations)
        {
            _loggerService.CreateEvent($"Worker update - checking {configuredIntegration.Type}")
                .LogInfo();
            // First throws if no worker application is registered for the integration type.
            var integrationWorkerVersionToUpdate = await CheckIfWorkerUpdateExists(configuredIntegration,
                Applications.AllApplications.OfType<ApplicationIntegraionDesktopWorker>()
                    .First(a => a.IntegrationType == configuredIntegration.Type).Type);
            // A failed request (null) or a response without metadata skips the update, but cleanup
            // still runs.
            if (integrationWorkerVersionToUpdate?.LatestVersionMetadata != null)
                await UpdateWorker(updateDownloadFolder, integrationWorkerVersionToUpdate, configuredIntegration);

            CleanupOldWorkers(configuredIntegration);
        }
    }

    /// <summary>
    /// Returns null when the type has no worker directory; otherwise returns what the version
    /// service reads from that directory's version.json.
    /// </summary>
    public async Task<AppVersionModel?> GetLatestWorkerVersion(
        GetIntegrationSettingsResponse.IntegrationSettingsModel configuredIntegration)
    {
        AppVersionModel? version = null;
        var workerDirectory = _workerDirectoryService.GetLatestWorkerDirectoryPathForIntegrationType(configuredIntegration.Type);

        if (!string.IsNullOrEmpty(workerDirectory))
        {
            version = await _appVersionService.GetVersionFromJsonFile(Path.Combine(workerDirectory, "version.json"));
        }

        return version;
    }

    private async Task<VersionToUpdateModel?> CheckIfWorkerUpdateExists(
        GetIntegrationSettingsResponse.IntegrationSettingsModel configuredIntegration,
        ApplicationType applicationType)
    {
        // Sends the installed worker version, possibly null, and the environment parsed from the
        // options. An unsuccessful response gives null without logging anything.
        var requestResult = await _httpApiClientFactory.GetWebClientApiNotAuthorizedClient()
            .Execute(
                new GetLatestVersionRequest(string.Empty, applicationType,
                    await GetLatestWorkerVersion(configuredIntegration),
                    EnvironmentName.ParseEnvironment(_environmentOptions.Value.Name)));
        if (requestResult.Success) return requestResult.ResponseData.VersionToUpdate;
        return null;
    }

    private async Task UpdateWorker(string updateDownloadFolder,
        VersionToUpdateModel integrationWorkerVersionToUpdate,
        GetIntegrationSettingsResponse.IntegrationSettingsModel configuredIntegration)
    {
        _loggerService
            .CreateEvent($"Worker update - found {integrationWorkerVersionToUpdate.LatestVersionMetadata.FileName}")
            .LogInfo();
        // GetFileName drops any directory part of the file name given by the server, so the zip
        // always lands directly in the download folder. FileMode.Create overwrites an earlier
        // download of the same name.
        var workerUpdateFile = Path.Combine(updateDownloadFolder,
            Path.GetFileName(integrationWorkerVersionToUpdate.LatestVersionMetadata.FileName));
        await using (var file = File.Open(workerUpdateFile, FileMode.Create))
        {
            await _appUpdateDownloadService.DownloadLatestVersion(integrationWorkerVersionToUpdate.LatestVersionUrl,
                file, CancellationToken.None, "application/x-zip-compressed",
                progress =>
                {
                    _loggerService.CreateEvent($"Worker update - download progress: {progress}").LogInfo();
                    return Task.CompletedTask;
                });
        }

        // With no numbered folder yet, the first update goes into folder "1". With latest 3, it
        // goes into "4".
        var latestWorkerVersionNumber = _workerDirectoryService.GetLatestWorkerFolderNumber(configuredIntegration.Type) ?? 0;
        var updatedWorkerDirectory = Path.Combine(
            _workerDirectoryService.GetWorkersDirectoryPathForIntegrationType(configuredIntegration.Type),
            (latestWorkerVersionNumber + 1).ToString());
        await System.IO.Compression.ZipFile.ExtractToDirectoryAsync(workerUpdateFile,
            updatedWorkerDirectory);

        _loggerService
            .CreateEvent(
                $"Worker update - extracted {integrationWorkerVersionToUpdate.LatestVersionMetadata.FileName} to {updatedWorkerDirectory}")
            .LogInfo();

        // Written after extraction from the server's metadata. This is the file
        // GetLatestWorkerVersion reads, and it overwrites any version.json that came in the zip.
        await File.WriteAllTextAsync(Path.Combine(updatedWorkerDirectory, "version.json"),
            _jsonService.Serialize(integrationWorkerVersionToUpdate.LatestVersionMetadata.AppVersion));
    }

    private void CleanupOldWorkers(
        GetIntegrationSettingsResponse.IntegrationSettingsModel configuredIntegration)
    {
        var latestVersion = _workerDirectoryService.GetLatestWorkerFolderNumber(configuredIntegration.Type);
        // If there is no numbered folder, nothing is deleted.
        if (latestVersion != null)
        {
            // For a latest number below 4 the set also holds negative names such as "-1", which
            // match no real folder.
            var versionsToKeep = Enumerable.Range(0, NumberOfWorkerVersionsToKeep).Select(v => (latestVersion - v).ToString()).ToHashSet();
            var workerDirectory = new DirectoryInfo(_workerDirectoryService.GetWorkersDirectoryPathForIntegrationType(configuredIntegration.Type));
            if (workerDirectory.Exists)
            {
                // Any subfolder whose name is not in the kept set is deleted recursively,
                // including folders with non-numeric names.
                foreach (var directory in workerDirectory.GetDirectories().Where(d => !versionsToKeep.Contains(d.Name))) 
                {
                    _loggerService
                        .CreateEvent($"Worker update - remove old worker directory {directory.FullName}")
                        .LogInfo();
                    Directory.Delete(directory.FullName, true);
                }
            }
        }
    }

    /// <summary>
    /// Takes the intersection of the integration ids in the instance options and the models in the
    /// global configuration, in the configuration's order. Ids found in only one of them are
    /// ignored.
    /// </summary>
    private List<GetIntegrationSettingsResponse.IntegrationSettingsModel> GetConfiguredIntegrations()
    {
        var configuredIntegrationIds = _instanceOptions.Value.Integrations.Select(i => i.Id).Distinct().ToHashSet();
        return _globalState.IntegrationsConfiguration.IntegrationSettingsModels.Where(i => configuredIntegrationIds.Contains(i.Id)).ToList();
    }
}
