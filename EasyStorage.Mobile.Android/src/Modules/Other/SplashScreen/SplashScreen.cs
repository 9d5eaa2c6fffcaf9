/*
 * Launcher activity shown with the splash theme. NoHistory keeps it off the back stack. It
 * forwards runtime permission results to PermissionsService, typed with this activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using EasyStorage.Mobile.Android.Infrastructure.Permissions;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace EasyStorage.Mobile.Android.Modules.Other.SplashScreen
{
    [MvxActivityPresentation()]
    [Activity(
        Name = "easyStorage.Mobile.Android.SplashScreen",
        Theme = "@style/Theme.Base.Splash",
        MainLauncher = true,
        NoHistory = true)]
    public class SplashScreen : MvxStartActivity, IPermissionServiceEnabledActivity
    {
        /// <summary>
        /// Below API level 23 the results are dropped entirely, including the base call; runtime
        /// permission requests exist only from API 23 on.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(23))
            {
                // The base handler runs first, then PermissionsService receives the same request
                // code, permissions and grant results.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                // Bind the results to the permission service
                await PermissionsService.OnRequestPermissionsResult<SplashScreen>(this, requestCode, permissions, grantResults);
            }
        }
    }
}
