/*
 * Reads the "Environment" meta-data value from the app's manifest and returns it lower-cased; if
 * the key is missing, GetString yields null and the ToLower call throws.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace EasyStorage.Mobile.Android.Infrastructure.Manifest
{
    public class ManifestFileMetadata
    {
        public string GetEnvironmentName()
        {
            PackageManager? packageManager = Application.Context.PackageManager;
            ApplicationInfo? appInfo = packageManager!.GetApplicationInfo(Application.Context.PackageName!, PackageInfoFlags.MetaData);
            Bundle? bundle = appInfo!.MetaData;
            return bundle!.GetString("Environment")!.ToLower();
        }
    }
}
