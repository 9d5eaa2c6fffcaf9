/*
 * Finishes an admin single sign-on login when the app is opened through a callback URI.
 * HandleAdminSsoIntentResult returns silently unless the intent data has the environment-specific
 * scheme, the expected host and a non-blank code parameter. It then exchanges that code through
 * UserLoginService. On the UI thread it validates the result, starts SignalR, applies the optional
 * zone ids read from the same URI and navigates to the operator task groups.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.AdminSso;

using EasyStorage.Common.Infrastructure.AdminSso;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;

using global::Android.Content;

using Microsoft.Extensions.Options;

using System;
using System.Threading.Tasks;

public class AdminSsoIntentHandlerService
{
    private readonly INavigationService navigationService;
    private readonly UserLoginService userLoginService;
    private readonly LoginValidationService loginValidationService;
    private readonly ISignalRService signalRService;
    private readonly IOptions<EnvironmentOptions> environmentOptions;

    public AdminSsoIntentHandlerService(
        INavigationService navigationService,
        UserLoginService userLoginService,
        LoginValidationService loginValidationService,
        ISignalRService signalRService,
        IOptions<EnvironmentOptions> environmentOptions)
    {
        this.navigationService = navigationService;
        this.userLoginService = userLoginService;
        this.loginValidationService = loginValidationService;
        this.signalRService = signalRService;
        this.environmentOptions = environmentOptions;
    }

    public async Task HandleAdminSsoIntentResult(Intent intent)
    {
        var intentData = intent?.Data;

        if (intentData == null)
        {
            return;
        }

        // The scheme comes from the environment name, so a callback built for another environment
        // is rejected. All comparisons here ignore case.
        var expectedScheme = AdminSsoConsts.GetAdminSsoIntentScheme(this.environmentOptions.Value.Name);

        if (!string.Equals(intentData.Scheme, expectedScheme, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        if (!string.Equals(intentData.Host, "sso-callback.example", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // The value of this parameter is what gets exchanged for a login result. A missing or
        // whitespace value ends handling without any feedback.
        var ticket = intentData.GetQueryParameter("code");

        if (string.IsNullOrWhiteSpace(ticket))
        {
            return;
        }

        // The exchange is awaited before dispatching, so only validation and the steps after it
        // run on the UI thread.
        var result = await this.userLoginService.LogInWithAdminSsoCode(ticket);

        await ServiceLocator.MainThreadSafeDispatcher.RunOnUIThreadAsync(
            async () =>
            {
                // If validation fails, nothing further happens: SignalR, zone setup and navigation
                // are all skipped.
                if (this.loginValidationService.ValidateUserLogin(result))
                {
                    // SignalR is started before the user properties are configured and before
                    // navigating.
                    await this.signalRService.Initialize();

                    int? receiveZoneId = null;
                    int? controlZoneId = null;

                    // Zone ids are optional. A missing, blank or non-numeric value such as "abc"
                    // leaves the id null, while "12" becomes 12. AdminSsoIntentLoginLauncher
                    // writes a null id as an empty value, which also ends up null here.
                    var receiveParam = intentData.GetQueryParameter("receiveZoneId");
                    if (!string.IsNullOrWhiteSpace(receiveParam) && int.TryParse(receiveParam, out var parsedReceiveZoneId))
                    {
                        receiveZoneId = parsedReceiveZoneId;
                    }

                    var controlParam = intentData.GetQueryParameter("controlZoneId");
                    if (!string.IsNullOrWhiteSpace(controlParam) && int.TryParse(controlParam, out var parsedControlZoneId))
                    {
                        controlZoneId = parsedControlZoneId;
                    }

                    // The control zone is passed first and the receive zone second, which is the
                    // reverse of the order in which they are parsed.
                    await this.userLoginService.ConfigureUserProperties(controlZoneId, receiveZoneId);

                    await this.navigationService.Navigate<OperatorTasksGroupsViewModel>();
                }
            });
    }
}
