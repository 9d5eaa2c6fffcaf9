// Part of the example that plays Android's part for the mobile app: what MvvmCross's Android setup and
// 002's Setup do before the first screen. The container is filled by 002's own
// EasyStorageContainerConfiguration; only the services whose work is Android's own get console ones.
using System.Xml.Linq;
using EasyStorage.Common.Infrastructure.Configuration;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Infrastructure.DependencyInjection;
using EasyStorage.Mobile.Android.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure;
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Infrastructure.Views;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using AndroidConfigurationConsts = EasyStorage.Mobile.Android.Infrastructure.Configuration.ConfigurationConsts;

namespace EasyStorage.Examples.MobileHost;

public static class MobileHostSetup
{
    /// <summary>
    /// Builds the container as the Android app's setup does, with console services reading from
    /// <paramref name="input"/> and printing to <paramref name="output"/>, and initializes 003's App.
    /// </summary>
    public static ConsoleScreens Initialize(TextReader input, TextWriter output)
    {
        var provider = MvxIoCProvider.Initialize();

        // MvvmCross's own registrations: navigation, the messenger plugin, the main thread and the top
        // activity, of which a console has none.
        var navigation = new MvxNavigationService(provider);
        provider.RegisterSingleton<IMvxNavigationService>(navigation);
        provider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        provider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(MainThread.Instance);
        provider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new NoActivity());
        MainThread.Instance.OnError = exception => output.WriteLine($"! {exception.GetBaseException().Message}");

        EasyStorageContainerConfiguration.Configure(provider);

        RegisterOptions(provider);
        var device = new ConsoleDevice(output, navigation);
        provider.RegisterSingleton<IDialogService>(new ConsoleDialogService(input, output));
        provider.RegisterSingleton<INotificationService>(device);
        provider.RegisterSingleton<ILocalizationService>(device);
        provider.RegisterSingleton<ITextFormattedFactory>(device);
        provider.RegisterSingleton<IViewService>(device);
        provider.RegisterSingleton<IFragmentStateService>(device);
        provider.RegisterSingleton<IViewHistoryService>(device);
        provider.RegisterSingleton<ISingleSaleControlNotificationService>(new ConsoleSaleControlNotifications(output));
        provider.RegisterSingleton<IAdminSsoIntentLoginLauncher>(new ConsoleAdminSignIn(input, output));
        provider.RegisterSingleton<IUpdateToNewVersionService>(new ConsoleUpdate(output));

        var app = new App();
        provider.RegisterSingleton<IMvxApplication>(app);
        app.Initialize();

        // As Setup.PerformBootstrapActions.
        provider.Resolve<LoggerContextService>().AddDefaultContext();
        Serilog.Log.Logger = provider.Resolve<Serilog.Core.Logger>();

        return new ConsoleScreens(navigation, output);
    }

    /// <summary>
    /// The options that 002 reads from its asset settings.mobile.android.&lt;environment&gt;.json, the
    /// environment named by the meta-data of its AndroidManifest.xml; both are copied beside the example.
    /// </summary>
    private static void RegisterOptions(IMvxIoCProvider provider)
    {
        var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
        XNamespace android = "http://schemas.android.com/apk/res/android";
        var environmentName = manifest.Descendants("meta-data").First(m => (string?)m.Attribute(android + "name") == "Environment")
            .Attribute(android + "value")!.Value.ToLower();
        var configuration = new ConfigurationBuilderService()
            .AddConfigurationFile(AndroidConfigurationConsts.GetSettingsFileName(environmentName), Path.Combine(AppContext.BaseDirectory, "Assets"))
            .Build();

        void Register<TOptions>(string section) where TOptions : class =>
            provider.RegisterSingleton<IOptions<TOptions>>(Options.Create(configuration.GetSection(section).Get<TOptions>()!));

        Register<EnvironmentOptions>("Environment");
        Register<ApiOptions>("Api");
        Register<LocaleOptions>("Locale");
        Register<ProgressOptions>("Progress");
        Register<PagingOptions>("Paging");
        Register<LoggingOptions>("Logging");
    }

    /// <summary>
    /// The console shows no Android activity; 002's services that need one do nothing without it.
    /// </summary>
    private sealed class NoActivity : IMvxAndroidCurrentTopActivity
    {
        public global::Android.App.Activity Activity => null!;
    }
}
