/*
 * Runs Android runtime permission requests and routes their results to per-request callbacks.
 * CheckPermissions collects the permissions not yet granted, then either requests them or calls
 * onAlreadyGranted. RequestPermission stores the result callback under its request code in a
 * static concurrent dictionary. The activity must forward its results to
 * OnRequestPermissionsResult here, which runs and then removes the stored callback.
 */
using Android.App;
using Android.Content.PM;
using AndroidX.Core.App;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Infrastructure.Permissions
{
    public static class PermissionsService
    {
        private static readonly ConcurrentDictionary<int, Func<string[], Permission[], Task>>
        OnPermissionRequestFinishedCallbacks = new();

        public static void CheckPermissions<T>(T activity, int requestCode, Func<Task> onAlreadyGranted,
            Func<string[], Permission[], Task> onRequestFinished, params string[] permissions)
            where T : Activity
        {
            var missingPermissions = new List<string>();
            foreach (var permission in permissions)
            {
                // Below API 23 nothing is added, so onAlreadyGranted runs. An empty permissions
                // list leads there too.
                if (OperatingSystem.IsAndroidVersionAtLeast(23))
                {
                    if (activity.CheckSelfPermission(permission) != Permission.Granted)
                    {
                        missingPermissions.Add(permission);
                    }
                }
            }
            if (missingPermissions.Count > 0)
            {
                RequestPermission(activity, requestCode, onRequestFinished, missingPermissions.ToArray());
            }
            else
            {
                onAlreadyGranted();
            }
        }

        public static void RequestPermission<T>(T activity, int requestCode,
            Func<string[], Permission[], Task> onRequestFinished, params string[] permissions)
                where T : Activity
            {
                if (onRequestFinished != null)
                {
                    // Only one callback is kept per request code. A later request with the same
                    // code replaces the earlier callback, and a null callback leaves any earlier
                    // one in place.
                    OnPermissionRequestFinishedCallbacks[requestCode] = onRequestFinished;
                }
                ActivityCompat.RequestPermissions(activity, permissions, requestCode);
            }

            public static async Task OnRequestPermissionsResult<T>(T activity, int requestCode, string[] permissions,
                Permission[] grantResults)
                    where T : Activity
                {
                    // Results for unknown request codes are ignored. An exception from the
                    // callback propagates to the caller and skips the removal below.
                    if (OnPermissionRequestFinishedCallbacks.TryGetValue(requestCode, out var callback))
                    {
                        if (callback != null)
                        {
                            await callback(permissions, grantResults);
                        }
                        OnPermissionRequestFinishedCallbacks.TryRemove(requestCode, out var removedCallback);
                    }
                }
            }
        }
