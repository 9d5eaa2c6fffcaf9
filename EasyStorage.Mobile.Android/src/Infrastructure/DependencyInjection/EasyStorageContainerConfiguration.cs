/*
 * Registers the Android app's services in the MvvmCross container. Configure runs four steps:
 * convention registration of the Core assembly, IOptions objects bound from a settings asset,
 * shared infrastructure, then Android-specific services. Most registrations are factory lambdas
 * that run on first resolve, so a dependency only has to be registered before something resolves
 * it, not before the lambda is added. Static fields cache the built configuration and the color
 * and resource services for the life of the process.
 */
using Android.Content;
using Android.Content.Res;
using Android.OS;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Cache;
using EasyStorage.Common.Infrastructure.Configuration;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Common.Infrastructure.Update;
using EasyStorage.Common.Infrastructure.Update.UpdateFileProvider;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Android.Infrastructure.ActivityManager;
using EasyStorage.Mobile.Android.Infrastructure.AdminSso;
using EasyStorage.Mobile.Android.Infrastructure.Assets;
using EasyStorage.Mobile.Android.Infrastructure.Audio;
using EasyStorage.Mobile.Android.Infrastructure.Clipboard;
using EasyStorage.Mobile.Android.Infrastructure.Colors;
using EasyStorage.Mobile.Android.Infrastructure.Configuration;
using EasyStorage.Mobile.Android.Infrastructure.Dependency;
using EasyStorage.Mobile.Android.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Android.Infrastructure.Dimensions;
using EasyStorage.Mobile.Android.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Android.Infrastructure.Exceptions;
using EasyStorage.Mobile.Android.Infrastructure.FormattedText;
using EasyStorage.Mobile.Android.Infrastructure.History;
using EasyStorage.Mobile.Android.Infrastructure.Icons;
using EasyStorage.Mobile.Android.Infrastructure.Keyboard;
using EasyStorage.Mobile.Android.Infrastructure.Localization;
using EasyStorage.Mobile.Android.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Infrastructure.Manifest;
using EasyStorage.Mobile.Android.Infrastructure.Navigation;
using EasyStorage.Mobile.Android.Infrastructure.Notification;
using EasyStorage.Mobile.Android.Infrastructure.Resources;
using EasyStorage.Mobile.Android.Infrastructure.Scanner;
using EasyStorage.Mobile.Android.Infrastructure.Version;
using EasyStorage.Mobile.Android.Infrastructure.Views;
using EasyStorage.Mobile.Android.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Models;
using EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Services;
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.AutoLogOff;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Clipboard;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Dependency;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Exceptions;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Icons;
using EasyStorage.Mobile.Core.Infrastructure.Keyboard;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Messenger;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.Scanner;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Infrastructure.TimeZone;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Infrastructure.Views;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using static EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models.SaleProductStatViewModel;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Plugin.Messenger;
using Serilog;
using Serilog.Core;
using Serilog.Extensions.Logging;

namespace EasyStorage.Mobile.Android.Infrastructure.DependencyInjection;

public static class EasyStorageContainerConfiguration
{
    /// <summary>
    /// Serialises only the configuration build in GetConfiguration; the color and resource service
    /// fields are filled outside it.
    /// </summary>
    private static readonly object Lock = new();
    private static ColorService? _colorService;
    private static ResourceService? _resourceService;
    /// <summary>
    /// Built once from the settings asset and then shared by every IOptions registration.
    /// </summary>
    private static IConfigurationRoot? _configuration;

    /// <summary>
    /// Only registers; nothing is resolved here, so a factory may refer to a type that a later step
    /// registers.
    /// </summary>
    public static void Configure(IMvxIoCProvider provider)
    {
        // Runs first so the explicit registrations in the later steps replace any convention-based
        // one for the same type.
        RegisterCoreServices();
        RegisterOptions(provider);
        RegisterEasyStorageCommonTypes(provider);
        RegisterNativeAndroidTypes(provider);
    }

    /// <summary>
    /// Singletons here are created by their lambdas on first resolve and then reused; types added
    /// with RegisterType get a new instance on each resolve.
    /// </summary>
    private static void RegisterNativeAndroidTypes(IMvxIoCProvider provider)
    {
        // Registered under its concrete type, which is how the Serilog logger factory below
        // resolves it.
        provider.RegisterSingleton(() =>
        {
            var serilogLoggerConfigurationService =
                new SerilogLoggerConfigurationService(Mvx.IoCProvider.Resolve<IOptions<LoggingOptions>>());

            return serilogLoggerConfigurationService;
        });

        provider.RegisterSingleton(() =>
        {
            // Caps how far Serilog expands a logged object: at most 100 collection items, 5 levels
            // of nesting and 500 characters per string.
            var loggerConfiguration = new LoggerConfiguration()
                .Destructure.ToMaximumCollectionCount(100)
                .Destructure.ToMaximumDepth(5)
                .Destructure.ToMaximumStringLength(500);

            var serilogLoggerConfigurationService = Mvx.IoCProvider.Resolve<SerilogLoggerConfigurationService>();

            // Receives the limits above plus the global-context and exception-data enrichers and
            // returns the configuration the logger is built from.
            loggerConfiguration = serilogLoggerConfigurationService
                .InitializeIfNotInitialized(
                    loggerConfiguration: loggerConfiguration,
                    enrichers: [new SerilogGlobalContextEnricher(), new ExceptionDataEnricher()]
                );

            // Registered as Serilog.Core.Logger, the type the ILoggerFactory registration
            // resolves, so loggers from that factory write through this one instance.
            return loggerConfiguration.CreateLogger();
        });

        provider.RegisterSingleton(() =>
        {
            // Gets its own TimeService instance rather than the ITimeService singleton.
            var lastUserActionsService = new LoggerLastUserActionsService(new TimeService());

            return lastUserActionsService;
        });

        provider.RegisterSingleton<IGlobalStateService>(() =>
        {
            // DefaultJsonService is registered per resolve, so this singleton keeps the instance
            // it received when first built.
            var globalStateService = new GlobalStateService(Mvx.IoCProvider.Resolve<DefaultJsonService>());

            return globalStateService;
        });

        provider.RegisterSingleton<IViewHistoryService>(() =>
        {
            // The dispatcher and fragment state service are registered per resolve; the history
            // singleton holds the instances resolved the first time it is built.
            return new ViewHistoryService(Mvx.IoCProvider.Resolve<ILoggerService<ViewHistoryService>>(),
                Mvx.IoCProvider.Resolve<IMainThreadSafeDispatcher>(), Mvx.IoCProvider.Resolve<IFragmentStateService>());
        });

        // Both registrations use GetResourceService, so resolving IResourceService or
        // ResourceService returns the same cached object rather than two separate singletons.
        provider.RegisterSingleton<IResourceService>(GetResourceService);
        provider.RegisterSingleton(GetResourceService);

        // Same pairing as above: the interface and the concrete type share the instance cached in
        // _colorService.
        provider.RegisterSingleton<IColorService>(GetColorService);
        provider.RegisterSingleton(GetColorService);

        provider.RegisterSingleton<ILocalizationService>(() =>
        {
            return new LocalizationAndroid(Mvx.IoCProvider.Resolve<ILoggerService<LocalizationAndroid>>());
        });

        provider.RegisterSingleton<IUpdateToNewVersionService>(() =>
        {
            // All ten dependencies are resolved once, when the update service is first requested,
            // and kept for the app's life.
            var updateToNewVersionService = new UpdateToNewVersionService(
                mvxAndroidCurrentTopActivity: Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>(),
                localizationService: Mvx.IoCProvider.Resolve<ILocalizationService>(),
                progressMessageService: Mvx.IoCProvider.Resolve<IProgressMessageService>(),
                dialogService: Mvx.IoCProvider.Resolve<IDialogService>(),
                loggerService: Mvx.IoCProvider.Resolve<ILoggerService<UpdateToNewVersionService>>(),
                appUpdateDownloadService: Mvx.IoCProvider.Resolve<AppUpdateDownloadService>(),
                appVersionService: Mvx.IoCProvider.Resolve<AppVersionService>(),
                httpApiClientFactory: Mvx.IoCProvider.Resolve<HttpApiClientFactory>(),
                environmentOptions: Mvx.IoCProvider.Resolve<IOptions<EnvironmentOptions>>(),
                notificationService: Mvx.IoCProvider.Resolve<INotificationService>());

            return updateToNewVersionService;
        });

        provider.RegisterSingleton<AutoLogOffService>(() =>
        {
            // LoggerLastUserActionsService resolves to the singleton registered above, so this
            // service shares that instance with every other consumer.
            var autoLogOffService = new AutoLogOffService(
                userLoginService: Mvx.IoCProvider.Resolve<UserLoginService>(),
                globalStateService: Mvx.IoCProvider.Resolve<IGlobalStateService>(),
                timeService: Mvx.IoCProvider.Resolve<ITimeService>(),
                loggerLastUserActionsService: Mvx.IoCProvider.Resolve<LoggerLastUserActionsService>()
            );

            return autoLogOffService;
        });

        provider.RegisterSingleton(() =>
        {
            // Registered under SignalRService itself; its logger is typed for SignalRClient, not
            // for the service.
            var signalRService = new SignalRService(
                globalStateService: Mvx.IoCProvider.Resolve<IGlobalStateService>(),
                loggerService: Mvx.IoCProvider.Resolve<ILoggerService<SignalRClient>>(),
                persistentSettingsService: Mvx.IoCProvider.Resolve<IPersistentSettingsService>(),
                messenger: Mvx.IoCProvider.Resolve<IMvxMessenger>(),
                appVersionService: Mvx.IoCProvider.Resolve<AppVersionService>()
            );

            return signalRService;
        });

        // Each type from here on is registered per resolve: every resolve builds a new instance
        // with its constructor dependencies injected.
        provider.RegisterType<IViewService, ViewService>();
        provider.RegisterType<IFragmentStateService, FragmentStateService>();
        provider.RegisterType<IMainThreadSafeDispatcher, MainThreadSafeDispatcher>();
        provider.RegisterType<INotificationService, NotificationService>();
        provider.RegisterType<IKeyboardService, KeyboardService>();
        provider.RegisterType<IPersistentSettingsService, PersistentSettingsService>();
        provider.RegisterType<IDialogService, DialogService>();
        provider.RegisterType<AssetService>();
        provider.RegisterType<IClipboardService, ClipboardService>();
        provider.RegisterType<ActivityManagerService>();
        provider.RegisterType<IDependencyService, DependencyService>();
        provider.RegisterType<LoggerContextService>();
        provider.RegisterType<IMultiPickControlNotificationService, MultiPickControlNotificationService>();
        provider.RegisterType<ISingleSaleControlNotificationService, SingleSaleControlNotificationService>();
        provider.RegisterType<ICustomToastService, CustomToastService>();
        provider.RegisterType<IAudioService, AudioService>();
        provider.RegisterType<IBarcodeScannerIntentService, BarcodeScannerIntentService>();
        provider.RegisterType<IShowProductDetailsDialogViewService, ShowProductDetailsDialogViewService>();
        provider.RegisterType<ITextFormattedFactory, TextFormattedFactory>();
        provider.RegisterType<IProductColorService, ProductColorService>();
        provider.RegisterType<ISaleProductStatDialogViewService, SaleProductStatDialogViewService>();
        provider.RegisterType<IDeviceDimensionService, DeviceDimensionService>();
        provider.RegisterType<IDeviceInfo, DeviceInfo.DeviceInfo>();
        provider.RegisterType<IIconService, IconService>();
        provider.RegisterType<IJavaNativeToDotnetExceptionConverter, JavaNativeToDotnetExceptionConverter>();
        provider.RegisterType<Core.Infrastructure.TimeZone.TenantTimeService>();
        provider.RegisterType<IUserLoginNotificationService, UserLoginNotificationService>();
        provider.RegisterType<IAdminSsoIntentLoginLauncher, AdminSsoIntentLoginLauncher>();
        provider.RegisterType<AdminSsoIntentHandlerService>();
        provider.RegisterType<EasyStorage.Common.Infrastructure.BusinessErrors.IBusinessErrorHandler, EasyStorage.Common.Infrastructure.BusinessErrors.EmptyBusinessErrorHandler>();
    }

    /// <summary>
    /// The ILoggerFactory here resolves the Serilog logger registered in
    /// RegisterNativeAndroidTypes; that works because Configure only registers factories and
    /// resolves nothing itself.
    /// </summary>
    private static void RegisterEasyStorageCommonTypes(IMvxIoCProvider provider)
    {
        // Each cache registration builds its own MemoryCache, so entries stored through
        // IEasyStorageMemoryCache are not visible to the leased object cache and the reverse.
        provider.RegisterSingleton<IEasyStorageMemoryCache>(() =>
        {
            // MemoryCacheOptions is left at its defaults, so no size limit is set.
            var memoryCache = new Microsoft.Extensions.Caching.Memory.MemoryCache(new Microsoft.Extensions.Caching.Memory.MemoryCacheOptions());
            var easyStorageMemoryCache = new EasyStorageMemoryCache(memoryCache);

            return easyStorageMemoryCache;
        });

        provider.RegisterSingleton<IEasyStorageLeasedObjectCache>(() =>
        {
            var memoryCache = new Microsoft.Extensions.Caching.Memory.MemoryCache(new Microsoft.Extensions.Caching.Memory.MemoryCacheOptions());
            var easyStorageMemoryCache = new EasyStorageMemoryCache(memoryCache);
            var easyStorageLeasedObjectCache = new EasyStorageLeasedObjectCache(easyStorageMemoryCache);

            return easyStorageLeasedObjectCache;
        });

        provider.RegisterSingleton<ITimeService>(() =>
        {
            var timeService = new TimeService();

            return timeService;
        });

        provider.RegisterSingleton<Microsoft.Extensions.Logging.ILoggerFactory>(() =>
        {
            var serilogLogger = Mvx.IoCProvider.Resolve<Serilog.Core.Logger>();

            var loggerFactory = new SerilogLoggerFactory(serilogLogger);

            return loggerFactory;
        });

        provider.RegisterType<DefaultJsonService>();
        provider.RegisterType<LoggerJsonService>();
        provider.RegisterType<SystemTextJsonOptionsFactoryService>();
        provider.RegisterType<UriFileProviderService>();
        provider.RegisterType<HttpClientServiceFactory>();
        provider.RegisterType<ILoggerServiceBase, LoggerServiceCommonImplementationBaseService>();
        // Open generic: each ILoggerService<T> resolves to
        // LoggerServiceCommonImplementationService<T> with the same T, new per resolve.
        provider.RegisterType(typeof(ILoggerService<>), typeof(LoggerServiceCommonImplementationService<>));
        provider.RegisterType<AppVersionService>();
        provider.RegisterType<AppUpdateDownloadService>();
        provider.RegisterType<IPollyPolicyService, PollyPolicyService>();
        provider.RegisterType<OperatorTaskPickConfigurationService>();
        provider.RegisterType<TimeZoneService>();
        provider.RegisterType<AdditionalFieldParserService>();
    }

    /// <summary>
    /// Scans the assembly that holds Core.Infrastructure.App for creatable classes in two passes.
    /// </summary>
    private static void RegisterCoreServices()
    {
        // Classes whose names end in Service are registered under each interface they implement as
        // lazy singletons: built on first resolve, then shared.
        typeof(Core.Infrastructure.App).Assembly
            .CreatableTypes()
            .EndingWith("Service")
            .AsInterfaces()
            .RegisterAsLazySingleton();

        // Every creatable class is also registered under its own type as dynamic, so resolving a
        // service by its class gives a new instance while resolving it by an interface gives the
        // shared one.
        typeof(Core.Infrastructure.App).Assembly
            .CreatableTypes()
            .AsTypes()
            .RegisterAsDynamic();
    }

    /// <summary>
    /// Each IOptions singleton binds one named section of the shared configuration on first
    /// resolve, so the asset file is read only when some options are first needed.
    /// </summary>
    private static void RegisterOptions(IMvxIoCProvider provider)
    {
        provider.RegisterSingleton<IOptions<EnvironmentOptions>>(() =>
        {
            var configuration = GetConfiguration();
            var sectionConfiguration = configuration.GetSection("Environment");
            // The ! only silences the nullable warning; it does not check that the section exists.
            var environmentOptions = sectionConfiguration.Get<EnvironmentOptions>()!;
            var environmentOptionsOptions = Options.Create(environmentOptions);

            return environmentOptionsOptions;
        });

        provider.RegisterSingleton<IOptions<ApiOptions>>(() =>
        {
            var configuration = GetConfiguration();
            var sectionConfiguration = configuration.GetSection("Api");
            var apiOptions = sectionConfiguration.Get<ApiOptions>()!;
            var options = Options.Create(apiOptions);

            return options;
        });

        provider.RegisterSingleton<IOptions<LocaleOptions>>(() =>
        {
            var configuration = GetConfiguration();
            var sectionConfiguration = configuration.GetSection("Locale");
            var localeOptions = sectionConfiguration.Get<LocaleOptions>()!;
            var localeOptionsOptions = Options.Create(localeOptions);

            return localeOptionsOptions;
        });

        provider.RegisterSingleton<IOptions<ProgressOptions>>(() =>
        {
            var configuration = GetConfiguration();
            var sectionConfiguration = configuration.GetSection("Progress");
            var progressOptions = sectionConfiguration.Get<ProgressOptions>()!;
            var progressOptionsOptions = Options.Create(progressOptions);

            return progressOptionsOptions;
        });

        provider.RegisterSingleton<IOptions<PagingOptions>>(() =>
        {
            var configuration = GetConfiguration();
            var sectionConfiguration = configuration.GetSection("Paging");
            var pagingOptions = sectionConfiguration.Get<PagingOptions>()!;
            var pagingOptionsOptions = Options.Create(pagingOptions);

            return pagingOptionsOptions;
        });

        provider.RegisterSingleton<IOptions<LoggingOptions>>(() =>
        {
            var configuration = GetConfiguration();
            var sectionConfiguration = configuration.GetSection("Logging");
            var loggingOptions = sectionConfiguration.Get<LoggingOptions>()!;
            var loggingOptionsOptions = Options.Create(loggingOptions);

            return loggingOptionsOptions;
        });
    }

    /// <summary>
    /// Builds the configuration on the first call and returns the cached root afterwards.
    /// </summary>
    private static IConfigurationRoot GetConfiguration()
    {
        // Keeps two options singletons resolved at the same moment from building the configuration
        // twice.
        lock (Lock)
        {
            if (_configuration is null)
            {
                var assetService = Mvx.IoCProvider.Resolve<AssetService>();
                var assetsFileProvider = new AssetsFileProvider(assetService);
                var metadata = new ManifestFileMetadata();
                // The environment name from the manifest metadata selects which settings file name
                // is loaded.
                var environmentName = metadata.GetEnvironmentName();

                var configuration = new ConfigurationManager();

                // The file is read through AssetsFileProvider backed by AssetService, which is why
                // AssetService is resolved first; Build produces the root cached in
                // _configuration.
                var configurationBuilderService = new ConfigurationBuilderService(configuration, assetsFileProvider)
                    .AddConfigurationFile(ConfigurationConsts.GetSettingsFileName(environmentName));

                _configuration = configurationBuilderService.Build();
            }

            return _configuration;
        }
    }

    /// <summary>
    /// Creates the color service on the first call and returns the same instance afterwards.
    /// </summary>
    private static ColorService GetColorService()
    {
        _colorService ??= new ColorService();

        return _colorService;
    }

    private static ResourceService GetResourceService()
    {
        // The current top activity tracker is resolved only on the first call and kept inside the
        // cached instance.
        _resourceService ??= new ResourceService(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>());

        return _resourceService;
    }
}
