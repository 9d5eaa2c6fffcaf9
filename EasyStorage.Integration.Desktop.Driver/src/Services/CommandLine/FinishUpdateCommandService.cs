/*
 * Completes a driver self-update: after a fixed pause it swaps the installed driver directory for
 * the downloaded one, keeps the old directory as a sibling backup, and then restarts the driver.
 * Run does all the work in one try/catch/finally. The try moves the installed directory aside and
 * copies the download in, the catch restores the backup, and the finally starts the driver again.
 * The restart is either the Windows service named from the instance options or a child process.
 * CopyDirectory and CopyAll perform the recursive copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using CliWrap.Builders;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.OperatingSystem;
using EasyStorage.Common.Infrastructure.WindowsService;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.WindowsService;
using Microsoft.Extensions.Options;
using OperatingSystem = EasyStorage.Common.Infrastructure.OperatingSystem.OperatingSystem;
using Path = System.IO.Path;

namespace EasyStorage.Integration.Desktop.Driver.Services.CommandLine;

public class FinishUpdateCommandService
{
    private readonly ILoggerService<FinishUpdateCommandService> _loggerService;
    private readonly GlobalState _globalState;
    private readonly WindowsServiceManagerService _windowsServiceManagerService;
    private readonly InstanceNameService _instanceNameService;

    public FinishUpdateCommandService(
        ILoggerService<FinishUpdateCommandService> loggerService,
        GlobalState globalState,
        IOptions<InstanceOptions> instanceOptions)
    {
        _loggerService = loggerService;
        _globalState = globalState;
        // The instance name decides the Windows service name, so the manager created below is
        // bound to this instance's service.
        _instanceNameService = new InstanceNameService(instanceOptions.Value.InstanceName);
        _windowsServiceManagerService = new WindowsServiceManagerService(_instanceNameService.GetFullWindowsServiceName());
    }

    /// <summary>
    /// Expects full paths to the installed and downloaded driver executables; only their
    /// directories are swapped, and installedDriverPath is the program launched again at the end.
    /// </summary>
    public async Task Run(string installedDriverPath, string downloadedDriverPath)
    {
        var installedDriverDirectoryPath = Path.GetDirectoryName(installedDriverPath);
        var downloadDriverDirectoryPath = Path.GetDirectoryName(downloadedDriverPath);

        // Built by string concatenation rather than Path.Combine, so the backup is a sibling
        // directory: for C:\Apps\Driver it becomes C:\Apps\DriverUpdateBackup.
        var driverUpdateBackupDirectoryPath = installedDriverDirectoryPath + "UpdateBackup";
        var backupCreated = false;

        try
        {
            _loggerService.CreateEvent($"Finish update - starting").LogInfo();
            _loggerService.CreateEvent($"Finish update - arguments: {installedDriverPath}, {downloadedDriverPath}, {_globalState.RunningAsWindowsService}").LogInfo();

            _loggerService.CreateEvent($"Finish update - Waiting for previous driver to finish").LogInfo();
            // Fixed five-second pause so the previous driver can finish before its files are
            // moved; the wait is not tied to that process actually exiting.
            await Task.Delay(5000);

            // If any path is blank or the download directory is missing, nothing is moved, yet the
            // finally block below still restarts the driver.
            if (!string.IsNullOrWhiteSpace(installedDriverPath)
                && !string.IsNullOrWhiteSpace(downloadedDriverPath)
                && Directory.Exists(downloadDriverDirectoryPath)
                && !string.IsNullOrWhiteSpace(installedDriverDirectoryPath))
            {
                // A backup left by an earlier update is removed first, because Directory.Move
                // fails when its target already exists.
                if (Directory.Exists(driverUpdateBackupDirectoryPath))
                {
                    Directory.Delete(driverUpdateBackupDirectoryPath, recursive: true);
                }

                if (Directory.Exists(installedDriverDirectoryPath))
                {
                    _loggerService.CreateEvent($"Finish update - move directory {installedDriverDirectoryPath} to {driverUpdateBackupDirectoryPath}").LogInfo();
                    Directory.Move(installedDriverDirectoryPath, driverUpdateBackupDirectoryPath);
                    // Tells the rollback that the installed directory was moved away by this run
                    // and may be replaced by the backup.
                    backupCreated = true;
                }

                _loggerService.CreateEvent($"Finish update - move directory {downloadDriverDirectoryPath} to {installedDriverDirectoryPath}").LogInfo();

                // Copied rather than moved, so the downloaded directory stays in place after the
                // update.
                CopyDirectory(downloadDriverDirectoryPath, installedDriverDirectoryPath);

                _loggerService.CreateEvent($"Finish update - updated driver").LogInfo();
            }
        }
        catch (Exception e)
        {
            try
            {
                _loggerService.CreateEvent($"Finish update - driver update error").AddException(e).LogError();

                // Rollback deletes a partly filled installed directory only when a backup was
                // made, then moves the backup back; with no backup that move throws and the inner
                // catch logs it.
                if (!string.IsNullOrWhiteSpace(installedDriverDirectoryPath))
                {
                    _loggerService.CreateEvent($"Finish update - driver update error move back directory {driverUpdateBackupDirectoryPath} to {installedDriverDirectoryPath}").LogInfo();
                    if (backupCreated && Directory.Exists(installedDriverDirectoryPath))
                    {
                        Directory.Delete(installedDriverDirectoryPath, recursive: true);
                    }
                    Directory.Move(driverUpdateBackupDirectoryPath, installedDriverDirectoryPath);
                }
            }
            catch (Exception rollbackException)
            {
                _loggerService.CreateEvent($"Finish update - driver update rollback error").AddException(rollbackException).LogError();
            }
        }
        finally
        {
            // Runs whether the update succeeded, was rolled back or was skipped, so a restart is
            // attempted in each case.
            if (_globalState.RunningAsWindowsService)
            {
                if (OperatingSystem.IsWindows()
                    && _windowsServiceManagerService.IsInstalled())
                {
                    _loggerService.CreateEvent($"Finish update - starting windows service - {_instanceNameService.GetFullWindowsServiceName()}").LogInfo();

                    _windowsServiceManagerService.Start();
                }
            }
            else
            {
                var argumentsBuilder = new ArgumentsBuilder();
                argumentsBuilder.Add("start");

                _loggerService.CreateEvent($"Finish update - starting updated driver - {installedDriverPath}").LogInfo();

                // Launches the driver executable with the single argument start, using its own
                // directory as the working directory.
                Process.Start(new ProcessStartInfo(installedDriverPath, argumentsBuilder.Build())
                {
                    WorkingDirectory = installedDriverDirectoryPath
                });
            }
        }

        _loggerService.CreateEvent($"Finish update - done").LogInfo();
    }

    void CopyDirectory(string sourceDirectory, string targetDirectory)
    {
        var diSource = new DirectoryInfo(sourceDirectory);
        var diTarget = new DirectoryInfo(targetDirectory);

        CopyAll(diSource, diTarget);
    }

    /// <summary>
    /// Recursively copies files and subdirectories, overwriting files that already exist in the
    /// target; target files absent from the source are kept.
    /// </summary>
    void CopyAll(DirectoryInfo source, DirectoryInfo target)
    {
        Directory.CreateDirectory(target.FullName);

        foreach (var fi in source.GetFiles())
        {
            fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
        }
        foreach (var diSourceSubDir in source.GetDirectories())
        {
            var nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
            CopyAll(diSourceSubDir, nextTargetSubDir);
        }
    }
}
