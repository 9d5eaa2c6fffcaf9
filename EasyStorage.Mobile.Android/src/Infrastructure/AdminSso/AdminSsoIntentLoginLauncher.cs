/*
 * Opens the web admin login page in an external activity to start admin single sign-on.
 * RedirectToAdminSso builds a callback URI with the environment-specific scheme that carries both
 * zone ids. It nests that URI in a tenant SSO login path, then passes the path as redirectUrl to
 * the login page together with the user name.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.AdminSso;

using EasyStorage.Common.Infrastructure.AdminSso;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Url;

using global::Android.App;
using global::Android.Content;
using global::Android.Net;

using Microsoft.Extensions.Options;

public class AdminSsoIntentLoginLauncher : IAdminSsoIntentLoginLauncher
{
    private readonly IGlobalStateService globalStateService;
    private readonly IOptions<EnvironmentOptions> environmentOptions;

    public AdminSsoIntentLoginLauncher(
        IGlobalStateService globalStateService,
        IOptions<EnvironmentOptions> environmentOptions)
    {
        this.globalStateService = globalStateService;
        this.environmentOptions = environmentOptions;
    }

    public const string ReceiveZoneIdQueryParameter = "receiveZoneId";

    public const string ControlZoneIdQueryParameter = "controlZoneId";

    public void RedirectToAdminSso(
        string userName,
        int? receiveZoneId,
        int? controlZoneId)
    {
        var intentScheme = AdminSsoConsts.GetAdminSsoIntentScheme(this.environmentOptions.Value.Name);

        // A null zone id is interpolated as an empty string, for example
        // receiveZoneId=&controlZoneId=5.
        var intentRedirectUrl = $"{intentScheme}://sso-callback.example?{ReceiveZoneIdQueryParameter}={receiveZoneId}&{ControlZoneIdQueryParameter}={controlZoneId}";

        // The callback is escaped inside the path's query, and the whole path is escaped again so
        // it stays a single redirectUrl value in the outer URL.
        var ssoLoginUrl = System.Uri.EscapeDataString(
            $"/configuration/tenant/sso-login/{this.globalStateService.ServerSideTenant.Id}?redirectUrl={System.Uri.EscapeDataString(intentRedirectUrl)}");

        // Trimming trailing slashes avoids a double slash before "/#/". Localhost is swapped for
        // the address that reaches the host machine from an emulator.
        var baseUrl = AndroidEmulatorUrlHelper.ReplaceLocalhostWithAndroidHostMachine(this.globalStateService.WebAdminUrl?.Trim().TrimEnd('/'));

        var encodedUserName = System.Uri.EscapeDataString(userName);

        var fullUrl = $"{baseUrl}/#/account/login/?userName={encodedUserName}&redirectUrl={ssoLoginUrl}";

        var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(fullUrl));
        // NewTask is needed because the activity is started from the application context, not from
        // an activity.
        intent.AddFlags(ActivityFlags.NewTask);

        Application.Context.StartActivity(intent);
    }
}
