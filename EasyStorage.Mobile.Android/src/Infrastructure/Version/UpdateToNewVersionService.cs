/*
 * Checks the server for a newer app build and, when its version differs from the running one,
 * downloads the package and hands it to the Android package installer. UpdateIfNeeded queries the
 * API, compares informational versions and awaits UpdateAsync. UpdateAsync picks a download
 * directory by Android version, requests storage permission on Android 6 to 9, and starts
 * DownloadAndInstall. DownloadAndInstall reports back through the TaskCompletionSource that
 * UpdateAsync returns: true after a completed download, false when another download is running or
 * the download fails. A static flag, guarded by a static lock, lets only one download run at a
 * time across all instances of the service.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Update;
using EasyStorage.Mobile.Android.Infrastructure.Permissions;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Update;
using Microsoft.Extensions.Options;
using MvvmCross.Platforms.Android;
using File = Java.IO.File;

namespace EasyStorage.Mobile.Android.Infrastructure.Version
{
    public class UpdateToNewVersionService
        : IUpdateToNewVersionService
    {
        /// <summary>
        /// Guards _updateInProgress; it is static so that every instance of the service uses the
        /// same lock.
        /// </summary>
        private static readonly object UpdateInProgressLock = new object();

        /// <summary>
        /// Subfolder name used under both storage locations chosen in UpdateAsync; the folder's
        /// contents are deleted before every download.
        /// </summary>
        private const string EasyStorageDownloadFolder
            = "EasyStorageUpdateDownload";

        /// <summary>
        /// Read when an update starts rather than at construction, so whichever activity is in
        /// front at that moment hosts the dialogs, the permission request and the installer intent.
        /// </summary>
        private readonly IMvxAndroidCurrentTopActivity _mvxAndroidCurrentTopActivity;

        private readonly ILocalizationService _localizationService;

        private readonly IProgressMessageService _progressMessageService;
        
        private readonly IDialogService _dialogService;

        private readonly ILoggerService<UpdateToNewVersionService> _loggerService;

        private readonly AppUpdateDownloadService _appUpdateDownloadService;

        private readonly AppVersionService _appVersionService;

        private readonly HttpApiClientFactory _httpApiClientFactory;

        private readonly IOptions<EnvironmentOptions> _environmentOptions;

        private readonly INotificationService _notificationService;
        
        /// <summary>
        /// Set from the moment a download is claimed until it ends or fails; a second
        /// DownloadAndInstall that finds it set completes its task with false and returns.
        /// </summary>
        private static bool _updateInProgress;

        /// <summary>
        /// Replaced at the start of each download, so Cancel always acts on the latest one.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;

        public UpdateToNewVersionService(IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity, ILocalizationService localizationService, IProgressMessageService progressMessageService, IDialogService dialogService, ILoggerService<UpdateToNewVersionService> loggerService, AppUpdateDownloadService appUpdateDownloadService, AppVersionService appVersionService, HttpApiClientFactory httpApiClientFactory, IOptions<EnvironmentOptions> environmentOptions, INotificationService notificationService)
        {
            _mvxAndroidCurrentTopActivity = mvxAndroidCurrentTopActivity;
            _localizationService = localizationService;
            _progressMessageService = progressMessageService;
            _dialogService = dialogService;
            _loggerService = loggerService;
            _appUpdateDownloadService = appUpdateDownloadService;
            _appVersionService = appVersionService;
            _httpApiClientFactory = httpApiClientFactory;
            _environmentOptions = environmentOptions;
            _notificationService = notificationService;
        }

        /// <summary>
        /// The returned task is completed elsewhere: DownloadAndInstall is not awaited here and
        /// sets the result itself, so the caller waits for the whole download rather than for this
        /// method. RunContinuationsAsynchronously keeps code awaiting the task from running inline
        /// inside SetResult, which is called while DownloadAndInstall is still inside its own try
        /// block. With no top activity, the task completes with false at once.
        /// </summary>
        private Task<bool> UpdateAsync(VersionToUpdateModel versionToUpdate)
        {
            // Used to control the execution flow
            var taskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            try
            {
                var activity = _mvxAndroidCurrentTopActivity.Activity;

                if (activity is not null)
                {
                    // packageName may be null when there is no application context; it later forms
                    // the FileProvider authority. Below Android 10 the download directory is the
                    // app's external files dir under Downloads plus the update subfolder; from
                    // Android 10 on it is that subfolder of the internal FilesDir.
                    var packageName = activity.ApplicationContext?.PackageName;

                    // Not possible to create new files anymore, so go to internal storage
                    var downloadDirectory = !OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.Q)
                        ? activity.ApplicationContext?.GetExternalFilesDir(global::System.IO.Path.Combine(global::Android.OS.Environment.DirectoryDownloads, EasyStorageDownloadFolder))
                        : new File(activity.ApplicationContext?.FilesDir, EasyStorageDownloadFolder)!;

                    // Runtime permission requests exist from Android 6 (API 23), and from Android
                    // 10 the internal directory needs no storage permission, so
                    // WRITE_EXTERNAL_STORAGE is requested only on API 23 to 28.
                    if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.M) && OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.Q) == false)
                    {
                        // The first callback takes no results and downloads directly; the second
                        // receives the grant results and downloads only when every requested
                        // permission is granted.
                        PermissionsService.CheckPermissions(activity, 1, async () =>
                        {
                            await DownloadAndInstall(downloadDirectory, versionToUpdate, activity, packageName, taskCompletionSource).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                        }, async (_, permissions) =>
                        {
                            if (permissions.All(p => p == Permission.Granted))
                            {
                                await DownloadAndInstall(downloadDirectory, versionToUpdate, activity, packageName, taskCompletionSource).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                            }
                            else
                            {
                                // On refusal, the user is told to allow the permission in system
                                // settings, and OK calls FinishAffinity, which closes this
                                // activity and those below it in the task.
                                using var dialog = await _dialogService.CreateDialogWithTextOk("GlobalAppUpdateAllowPermissionsInSystemSettingsDialog", _localizationService.GetString("global_app_update_allow_permissions_in_system_settings"), _ =>
                                {
                                    activity.FinishAffinity();

                                    return Task.CompletedTask;
                                });

                                // The first await yields the task returned by Show, and the second
                                // waits for that task to complete.
                                await await dialog.Show();
                            }
                        }, global::Android.Manifest.Permission.WriteExternalStorage);
                    }
                    else
                    {
                        // Not awaited: the outcome reaches the caller only through
                        // taskCompletionSource.
                        DownloadAndInstall(downloadDirectory, versionToUpdate, activity, packageName, taskCompletionSource).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
                    }
                }
                else
                {
                    taskCompletionSource.SetResult(false);
                }
            }
            catch (System.Exception e)
            {
                // A failure before the download starts, such as while resolving the directory,
                // faults the returned task instead of completing it with false.
                _loggerService.CreateEvent($"UpdateToNewVersion").AddException(e).LogWarning();

                taskCompletionSource.SetException(e);
            }

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Claims the single-download flag, recreates the download directory, streams the package
        /// into it while updating the progress message, then launches the installer and completes
        /// taskCompletionSource with true. Any exception is logged, clears the flag and the
        /// progress message, and completes the task with false.
        /// </summary>
        private async Task DownloadAndInstall(File downloadDirectory, VersionToUpdateModel versionToUpdate, Activity activity, string packageName, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                if (activity == null)
                {
                    return;
                }

                // The check and the set happen under one lock, so two concurrent calls cannot both
                // see false and both start downloading.
                lock (UpdateInProgressLock)
                {
                    if (_updateInProgress)
                    {
                        taskCompletionSource.SetResult(false);

                        return;
                    }

                    _updateInProgress = true;
                }

                _progressMessageService.ShowProgressMessage(_localizationService.GetString("global_app_update_downloading_new_version"), true);

                // Check download directory
                if (downloadDirectory == null || string.IsNullOrWhiteSpace(downloadDirectory.AbsolutePath))
                {
                    throw new InvalidOperationException("Download directory is not available.");
                }

                // Delete all previous downloads
                if (Directory.Exists(downloadDirectory.AbsolutePath))
                {
                    // The recursive delete removes every earlier package and anything else in the
                    // folder before it is recreated empty.
                    Directory.Delete(downloadDirectory.AbsolutePath, true);
                }

                Directory.CreateDirectory(downloadDirectory.AbsolutePath);

                // Create file
                var downloadDirectoryPath = global::System.IO.Path.TrimEndingDirectorySeparator(global::System.IO.Path.GetFullPath(downloadDirectory.AbsolutePath));
                // Combine followed by GetFullPath resolves any ".." segments or rooted file name
                // in the server metadata. For example, directory /files/EasyStorageUpdateDownload
                // with file name app.apk gives /files/EasyStorageUpdateDownload/app.apk, which
                // passes; ../app.apk resolves to /files/app.apk and fails the prefix check below.
                var downloadFilePath = global::System.IO.Path.GetFullPath(global::System.IO.Path.Combine(downloadDirectoryPath, versionToUpdate.LatestVersionMetadata.FileName));

                // The separator appended to the prefix stops a sibling such as
                // EasyStorageUpdateDownloadX from matching. The flag is cleared before throwing,
                // and the outer catch clears it again.
                if (!downloadFilePath.StartsWith(downloadDirectoryPath + global::System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal))
                {
                    lock (UpdateInProgressLock)
                    {
                        _updateInProgress = false;
                    }

                    throw new InvalidOperationException("Update file name resolves outside the download directory.");
                }

                var downloadFile = new File(downloadFilePath);

                if (string.IsNullOrWhiteSpace(downloadFile.AbsolutePath))
                {
                    return;
                }

                // Delete duplicated file
                if (System.IO.File.Exists(downloadFile.AbsolutePath))
                {
                    System.IO.File.Delete(downloadFile.AbsolutePath);
                }

                try
                {
                    // Created before the stream is opened, so Cancel can signal the download while
                    // it is running.
                    _cancellationTokenSource = new CancellationTokenSource();

                    // Download file and save
                    await using (var file = System.IO.File.Open(downloadFile.AbsolutePath, FileMode.Create))
                    {
                        // Each progress value passed by the download service is formatted into the
                        // localised percentage text and shown in the progress message.
                        await _appUpdateDownloadService.DownloadLatestVersion(versionToUpdate.LatestVersionUrl, file, _cancellationTokenSource.Token, "application/octet-stream", progress =>
                        {
                            _progressMessageService.UpdateProgressMessage(string.Format(_localizationService.GetString("global_app_update_downloading_new_version_percent"), progress));

                            return Task.CompletedTask;
                        });
                    }
                }
                finally
                {
                    // Runs whether the download succeeds, fails or is cancelled, so the flag is
                    // cleared before the installer starts and a later update can run; an exception
                    // still propagates to the outer catch.
                    _progressMessageService.HideProgressMessage();

                    lock (UpdateInProgressLock)
                    {
                        _updateInProgress = false;
                    }
                }

                // Install package
                if (activity.ApplicationContext != null)
                {
                    var intent = new Intent(Intent.ActionView);

                    global::Android.Net.Uri? fileUri;
                    if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.N))
                    {
                        fileUri = FileProvider.GetUriForFile(activity.ApplicationContext, packageName + ".provider", downloadFile);
                    }
                    else
                    {
                        fileUri = global::Android.Net.Uri.FromFile(downloadFile);
                    }

                    // The APK MIME type routes the intent to the system package installer. NewTask
                    // with ClearTask starts it in a fresh task, and GrantReadUriPermission lets
                    // the installer read the content URI.
                    intent.SetDataAndType(fileUri, "application/vnd.android.package-archive");
                    intent.AddFlags(ActivityFlags.NewTask);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.AddFlags(ActivityFlags.ClearTask);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                    activity.StartActivity(intent);
                }

                // Reached after the installer activity is started, or right after the download
                // when there is no application context.
                taskCompletionSource.SetResult(true);
            }
            catch (System.Exception e)
            {
                _loggerService.CreateEvent($"UpdateToNewVersion").AddException(e).LogWarning();

                lock (UpdateInProgressLock)
                {
                    _updateInProgress = false;
                }

                // Completes with false rather than faulting, so the awaiting UpdateIfNeeded sees a
                // failed download as a plain false.
                taskCompletionSource.SetResult(false);

                _progressMessageService.HideProgressMessage();
            }
        }

        /// <summary>
        /// Signals the token of the most recent download; before the first download it does
        /// nothing.
        /// </summary>
        public void Cancel()
        {
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Returns true only when UpdateAsync reports a completed download. A matching version, a
        /// failed or empty API response, or any exception gives false. forceUpdate is forwarded in
        /// the server request.
        /// </summary>
        public async Task<bool> UpdateIfNeeded(bool forceUpdate = false)
        {
            try
            {
                VersionToUpdateModel? versionToUpdate = null;
                var currentVersion = _appVersionService.GetVersion();

                try
                {
                    // The check's progress message is hidden in the finally block, so it is gone
                    // before any download progress appears.
                    _progressMessageService.ShowProgressMessage(_localizationService.GetString("global_app_update_checking_for_new_version"), true, true);

                    // The error callback marks the failed result as handled and logs its message;
                    // the empty catch keeps any error inside the callback from escaping.
                    var result = await _httpApiClientFactory.GetMobileApiNotAuthorizedClient(result =>
                    {
                        try
                        {
                            result.ClientIsErrorHandled = true;

                            _loggerService.CreateEvent($"Check for update error: {result.ErrorMessage}").LogWarning();
                        }
                        catch
                        {
                        }
                    }).Execute(new GetLatestVersionRequest(currentVersion, EnvironmentName.ParseEnvironment(_environmentOptions.Value.Name), forceUpdate));

                    if (result.Success)
                    {
                        // VersionToUpdate may be null, which leaves nothing to install.
                        versionToUpdate = result.ResponseData.VersionToUpdate;
                    }
                }
                catch (System.Exception e)
                {
                    _loggerService.CreateEvent($"UpdateToNewVersion").AddException(e).LogWarning();
                }
                finally
                {
                    _progressMessageService.HideProgressMessage();
                }

                if (versionToUpdate != null)
                {
                    try
                    {
                        // Equal informational version strings mean the server offered the running
                        // build, so the user gets a notification and no download starts.
                        if (currentVersion.InformationalVersion == versionToUpdate.LatestVersionMetadata.AppVersion.InformationalVersion)
                        {
                            _notificationService.NotifyLong(_localizationService.GetString("global_app_update_current_version_info"));

                            return false;
                        }

                        // Awaits the whole download through the task that UpdateAsync returns.
                        return await UpdateAsync(versionToUpdate);
                    }
                    catch (System.Exception e)
                    {
                        _loggerService.CreateEvent($"UpdateToNewVersion").AddException(e).LogWarning();
                    }
                }
            }
            catch (System.Exception e)
            {
                _loggerService.CreateEvent($"UpdateToNewVersion").AddException(e).LogWarning();
            }

            return false;
        }
    }
}
