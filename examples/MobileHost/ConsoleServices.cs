// Part of the example that plays Android's part for the mobile app: the console in place of three 002
// services whose work is Android's: the sale control's notification views, the admin's sign-in in a
// browser that hands a code back to the app, and the update's download and installer.
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Models.Notifications.Control;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Update;
using Microsoft.Extensions.Options;
using MvvmCross;

namespace EasyStorage.Examples.MobileHost;

/// <summary>
/// A single sale's control notifications, which 002 shows in Android views, printed. The view of a finished
/// control takes a control comment that goes to the sale, as 002's does: here the dialog's text.
/// </summary>
public sealed class ConsoleSaleControlNotifications(TextWriter output) : ISingleSaleControlNotificationService
{
    public async Task NotifyControlFinished(ISingleSaleControlNotificationService.NotifyFinishSaleModel notifyFinishSaleModel, object headerView)
    {
        var model = notifyFinishSaleModel;
        using var dialog = await Mvx.IoCProvider!.Resolve<IDialogService>().CreateDialogWithTextInputOk("NotifyControlScanDialog",
            $"{model.SaleNumber}: {string.Join(", ", model.SaleProducts.Select(p => $"{p.QuantityControlled} x {p.ProductDisplayName}"))}",
            async (_, comment) =>
            {
                if (!string.IsNullOrWhiteSpace(comment))
                    await Mvx.IoCProvider.Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new UpdateSaleControlCommentRequest(model.SaleId, comment));
            },
            "sale_control_comment");
        await await dialog.Show();
    }

    public void NotifyProductFromCancelledSaleScanned(ProductAutocompleteItemModel product, int amount) =>
        output.WriteLine($"! {amount} x {product.DisplayName}: control_controlled_sale_has_been_cancelled");

    public void NotifyNotMatchedProduct(NotMatchedProductNotificationModel model) =>
        output.WriteLine($"! {model.Amount} x {model.ProductCode}: control_pick_scanned_product_is_not_from_sales");
}

/// <summary>
/// The admin's sign-in: Android opens the web admin's sign-in page in a browser, which sends the app a code
/// (002's AdminSsoIntentHandlerService takes it from the intent). The console asks for the code and logs in
/// with it as that handler does.
/// </summary>
public sealed class ConsoleAdminSignIn(TextReader input, TextWriter output) : IAdminSsoIntentLoginLauncher
{
    public void RedirectToAdminSso(string userName, int? receiveZoneId, int? controlZoneId)
    {
        output.WriteLine($"[admin sign-in] {userName}: the code of the sign-in");
        if (input.ReadLine() is { } code) _ = SignIn(code, receiveZoneId, controlZoneId);
    }

    private static async Task SignIn(string code, int? receiveZoneId, int? controlZoneId)
    {
        var userLoginService = Mvx.IoCProvider!.Resolve<UserLoginService>();
        if (!Mvx.IoCProvider.Resolve<LoginValidationService>().ValidateUserLogin(await userLoginService.LogInWithAdminSsoCode(code))) return;

        await Mvx.IoCProvider.Resolve<ISignalRService>().Initialize();
        await userLoginService.ConfigureUserProperties(controlZoneId, receiveZoneId);
        await Mvx.IoCProvider.Resolve<INavigationService>().Navigate<OperatorTasksGroupsViewModel>();
    }
}

/// <summary>
/// The app's update: 002's UpdateToNewVersionService asks the server for a newer version, downloads it and
/// hands it to Android's installer. The console asks as that service does and prints what is on offer.
/// </summary>
public sealed class ConsoleUpdate(TextWriter output) : IUpdateToNewVersionService
{
    public async Task<bool> UpdateIfNeeded(bool forceUpdate = false)
    {
        var ioc = Mvx.IoCProvider!;
        var result = await ioc.Resolve<HttpApiClientFactory>().GetMobileApiNotAuthorizedClient(result => result.ClientIsErrorHandled = true).Execute(new GetLatestVersionRequest(
            ioc.Resolve<AppVersionService>().GetVersion(), EnvironmentName.ParseEnvironment(ioc.Resolve<IOptions<EnvironmentOptions>>().Value.Name), forceUpdate));
        if (result.ResponseData?.VersionToUpdate is not { } offered) return false;

        output.WriteLine($"! global_app_update_downloading_new_version {offered.LatestVersionMetadata.AppVersion.InformationalVersion} from {offered.LatestVersionUrl}: installing it is Android's");
        return true;
    }

    public void Cancel()
    {
    }
}
