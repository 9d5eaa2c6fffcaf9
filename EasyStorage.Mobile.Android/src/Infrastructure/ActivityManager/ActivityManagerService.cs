/*
 * Reads the system's record of recent process exits through the ActivityManager of the current top
 * activity and turns each record into a HistoricalProcessExitReason. Below API 30 it returns an
 * empty array.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.ActivityManager;

using EasyStorage.Common.Infrastructure.Extensions;

using global::Android.App;
using global::Android.Content;

using MvvmCross;
using MvvmCross.Platforms.Android;

using System;
using System.Linq;

public class ActivityManagerService
{
    public HistoricalProcessExitReason[] GetHistoricalProcessExitReasons()
    {
        var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
        var activityManager = (ActivityManager)activity.GetSystemService(Context.ActivityService);

        // This check comes after the system service lookup, so the top activity is still resolved
        // on older versions.
        if (!OperatingSystem.IsAndroidVersionAtLeast(30))
        {
            return Enumerable.Empty<HistoricalProcessExitReason>().ToArray();
        }

        // A null package name selects this app, pid 0 matches any process, and 10 caps how many
        // records come back.
        var historicalProcessExitReasons = activityManager.GetHistoricalProcessExitReasons(null, 0, 10);

        return historicalProcessExitReasons
            .Select(
                x => OperatingSystem.IsAndroidVersionAtLeast(30)
                        ? new HistoricalProcessExitReason()
                        {
                            Reason = ((ApplicationExitInfoReason)x.Reason).ToString(),
                            Status = x.Status,
                            Date = x.Timestamp.GetUtcDateFromUnix(),
                            Description = x.Description
                        }
                        : null)
            .Where(x => x != null)
            .ToArray();
    }
}
