/*
 * CheckAppUpdate waits one interval and calls UpdateIfNeeded, repeating until the graceful exit
 * token is cancelled. UpdateIfNeeded first updates the workers and then asks the server for the
 * latest driver version. It hands over to UpdateDriver only when the informational versions
 * differ. Downloads go to a per-instance temp folder. The restarted driver keeps the Windows
 * service flag.
 */
using System.Diagnostics;
using System.IO.Compression;
using CliWrap.Builders;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Update;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Http;
using EasyStorage.Integration.Desktop.Driver.Services.Configuration;
using EasyStorage.Integration.Desktop.Driver.Services.GracefulExit;
using EasyStorage.Web.Api.Integration.Modules.Shared.Update;
using Microsoft.Extensions.Options;

namespace EasyStorage.Integration.Desktop.Driver.Services.Update;

/// <summary>
/// Brings the workers and then the driver itself up to the versions the server offers. A new
/// driver is unpacked beside the download, started with the finish-update command, and this
/// process exits so that its directory can be replaced.
/// </summary>
public class UpdateToNewVersionService
{
    /// <summary>
    /// Program matches this string as the first argument, so the restarted driver is dispatched to
    /// FinishUpdateCommandService.
    /// </summary>
    public const string FinishUpdateCommand = "finish-update";

    /// <summary>
    /// Subfolder of the system temp path; with the instance name appended, instances on one machine
    /// download into separate folders.
    /// </summary>
    private const string EasyStorageDownloadFolder = "EasyStorageUpdateDownload";

    /// <summary>
    /// Static, so one lock is shared by every instance of this service in the process.
    /// </summary>
    private static readonly SemaphoreSlim UpdateInProgressLock = new(1, 1);

    private readonly ILoggerService<UpdateToNewVersionService> _loggerService;
    private readonly AppUpdateDownloadService _appUpdateDownloadService;
    private readonly AppVersionService _appVersionService;
    private readonly HttpApiClientFactory _httpApiClientFactory;
    private readonly IOptions<EnvironmentOptions> _environmentOptions;
    private readonly IOptions<InstanceOptions> _instanceOptions;
    private readonly GlobalState _globalState;
    private readonly GracefulExitService _gracefulExitService;
    private readonly UpdateToNewVersionWorkersService _updateToNewVersionWorkersService;

    public UpdateToNewVersionService(
        ILoggerService<UpdateToNewVersionService> loggerService,
        AppUpdateDownloadService appUpdateDownloadService,
        AppVersionService appVersionService,
        HttpApiClientFactory httpApiClientFactory,
        IOptions<EnvironmentOptions> environmentOptions,
        IOptions<InstanceOptions> instanceOptions,
        GlobalState globalState,
        GracefulExitService gracefulExitService,
        UpdateToNewVersionWorkersService updateToNewVersionWorkersService)
    {
        _loggerService = loggerService;
        _appUpdateDownloadService = appUpdateDownloadService;
        _appVersionService = appVersionService;
        _httpApiClientFactory = httpApiClientFactory;
        _environmentOptions = environmentOptions;
        _instanceOptions = instanceOptions;
        _globalState = globalState;
        _gracefulExitService = gracefulExitService;
        _updateToNewVersionWorkersService = updateToNewVersionWorkersService;
    }

    /// <summary>
    /// Checks every CheckUpdateEveryNumberOfSeconds until the graceful exit; no interval, no
    /// periodic check.
    /// </summary>
    public async Task CheckAppUpdate()
    {
        // The interval is read once, so a configuration change after start does not alter the
        // period.
        var checkUpdateEveryNumberOfSeconds = _globalState.IntegrationsConfiguration?.AppUpdateModel?.CheckUpdateEveryNumberOfSeconds ?? 0;
        var cancellationToken = _gracefulExitService.GetCancellationToken();

        while (checkUpdateEveryNumberOfSeconds > 0 && !cancellationToken.IsCancellationRequested)
        {
            try
            {
                // Waiting comes first, so the first check happens one full interval after the loop
                // starts.
                await Task.Delay(TimeSpan.FromSeconds(checkUpdateEveryNumberOfSeconds), cancellationToken);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            // UpdateIfNeeded catches its own errors, so one failed check does not end the loop.
            await UpdateIfNeeded();
        }
    }

    public async Task UpdateIfNeeded()
    {
        // One update at a time; a check that finds one running leaves it to finish.
        if (!await UpdateInProgressLock.WaitAsync(0)) return;

        try
        {
            // For example, temp path /tmp/ and instance A give /tmp/EasyStorageUpdateDownload/A;
            // CreateDirectory leaves an existing folder as it is.
            var updateDownloadFolder = Path.Combine(Path.GetTempPath(), EasyStorageDownloadFolder, _instanceOptions.Value.InstanceName);
            Directory.CreateDirectory(updateDownloadFolder);

            // Workers are handled before the driver version check, so they update even when the
            // driver is current.
            await _updateToNewVersionWorkersService.DownloadAndInstallWorkerUpdates(updateDownloadFolder);

            var currentVersion = _appVersionService.GetVersion();
            var result = await _httpApiClientFactory.GetWebClientApiNotAuthorizedClient().Execute(
                new GetLatestVersionRequest(string.Empty, ApplicationType.IntegrationDesktopDriver, currentVersion,
                    EnvironmentName.ParseEnvironment(_environmentOptions.Value.Name)));

            // A failed request is treated as no update available.
            var versionToUpdate = result.Success ? result.ResponseData.VersionToUpdate : null;
            if (versionToUpdate?.LatestVersionMetadata is null
                || currentVersion.InformationalVersion == versionToUpdate.LatestVersionMetadata.AppVersion.InformationalVersion)
            {
                return;
            }

            await UpdateDriver(updateDownloadFolder, versionToUpdate);
        }
        catch (Exception e)
        {
            // Errors from any step, such as download or extraction, are logged as warnings, and
            // the finally block still releases the lock.
            _loggerService.CreateEvent($"UpdateToNewVersion").AddException(e).LogWarning();
        }
        finally
        {
            UpdateInProgressLock.Release();
        }
    }

    private async Task UpdateDriver(string updateDownloadFolder, VersionToUpdateModel versionToUpdate)
    {
        _loggerService.CreateEvent($"Driver update - found {versionToUpdate.LatestVersionMetadata.FileName}").LogInfo();

        // GetFileName drops any directory part of the server-given name, so the zip lands directly
        // in the download folder.
        var driverUpdateFile = Path.Combine(updateDownloadFolder, Path.GetFileName(versionToUpdate.LatestVersionMetadata.FileName));
        // FileMode.Create overwrites a zip left by an earlier attempt, and the block closes the
        // file before extraction opens it.
        await using (var file = File.Open(driverUpdateFile, FileMode.Create))
        {
            await _appUpdateDownloadService.DownloadLatestVersion(versionToUpdate.LatestVersionUrl, file,
                _gracefulExitService.GetCancellationToken(), "application/x-zip-compressed",
                progress =>
                {
                    _loggerService.CreateEvent($"Driver update - download progress: {progress}").LogInfo();
                    return Task.CompletedTask;
                });
        }

        // For example, driver-1.2.zip is extracted into a sibling folder named driver-1.2.
        var downloadedDriverDirectory = Path.Combine(updateDownloadFolder, Path.GetFileNameWithoutExtension(driverUpdateFile));
        await ZipFile.ExtractToDirectoryAsync(driverUpdateFile, downloadedDriverDirectory, overwriteFiles: true);

        // The instance keeps its own settings: they travel with the new files into the driver directory.
        File.Copy(Path.Combine(FileSystemConfigurationService.GetInstalledDriverDirectory(), ConfigurationConsts.InstanceSettingsFileName),
            Path.Combine(downloadedDriverDirectory, ConfigurationConsts.InstanceSettingsFileName), overwrite: true);

        // The new executable is looked for under this same file name inside the extracted folder.
        var installedDriverPath = Process.GetCurrentProcess().MainModule!.FileName;
        var downloadedDriverPath = Path.Combine(downloadedDriverDirectory, Path.GetFileName(installedDriverPath));

        var argumentsBuilder = new ArgumentsBuilder()
            .Add(FinishUpdateCommand)
            .Add(installedDriverPath)
            .Add(downloadedDriverPath);
        // Program reads this flag from args, so passing it on keeps RunningAsWindowsService the
        // same in the restarted process.
        if (_globalState.RunningAsWindowsService) argumentsBuilder.Add("--running-as-windows-service");

        _loggerService.CreateEvent($"Driver update - starting {downloadedDriverPath} to finish the update").LogInfo();

        // The new process runs with the extracted folder, not the installed one, as its working
        // directory.
        Process.Start(new ProcessStartInfo(downloadedDriverPath, argumentsBuilder.Build())
        {
            WorkingDirectory = downloadedDriverDirectory
        });

        _gracefulExitService.StopBackgroundTasks();
        // Environment.Exit ends the process here, so nothing after it runs, including the caller's
        // finally block.
        System.Environment.Exit(0);
    }
}
