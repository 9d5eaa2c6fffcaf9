/*
 * Contract for activities that receive permission request results forwarded with Android's
 * callback arguments.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.Permissions;

using global::Android.Content.PM;

public interface IPermissionServiceEnabledActivity
{
    void OnRequestPermissionsResult(
        int requestCode,
        string[] permissions,
        Permission[] grantResults);
}
