using System.Reflection;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.BusinessErrors;
using EasyStorage.Common.Infrastructure.Cache;
using EasyStorage.Common.Infrastructure.Environment;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Mobile.Core.Infrastructure;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Dependency;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.Icons;
using EasyStorage.Mobile.Core.Infrastructure.Keyboard;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;
using EasyStorage.Mobile.Core.Infrastructure.Exceptions;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Views;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Plugin.Settings;

namespace EasyStorage.Tests.Mobile;

/// <summary>
/// The mobile core joined as the Android app's container configuration (002
/// EasyStorageContainerConfiguration) joins it: the core's services and view models, 007's services
/// and the options. The Android implementations are replaced by the doubles below, which record
/// what the screens show.
/// </summary>
public sealed class MobileCore
{
    public MobileCore(string apiUrl = "http://127.0.0.1:9")
    {
        var provider = MvxIoCProvider.Initialize();

        typeof(App).Assembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
        typeof(App).Assembly.CreatableTypes().AsTypes().RegisterAsDynamic();

        provider.RegisterSingleton<IOptions<EnvironmentOptions>>(Options.Create(new EnvironmentOptions { Name = "Development" }));
        provider.RegisterSingleton<IOptions<ProgressOptions>>(Options.Create(new ProgressOptions()));
        provider.RegisterSingleton<IOptions<PagingOptions>>(Options.Create(new PagingOptions { DefaultDataPageSize = 20 }));
        provider.RegisterSingleton<IOptions<LoggingOptions>>(Options.Create(new LoggingOptions()));
        provider.RegisterSingleton<IEasyStorageMemoryCache>(new EasyStorageMemoryCache(new MemoryCache(new MemoryCacheOptions())));
        provider.RegisterSingleton<IEasyStorageLeasedObjectCache>(new EasyStorageLeasedObjectCache(new EasyStorageMemoryCache(new MemoryCache(new MemoryCacheOptions()))));
        provider.RegisterSingleton<ITimeService>(new TimeService());
        provider.RegisterSingleton<Microsoft.Extensions.Logging.ILoggerFactory>(NullLoggerFactory.Instance);
        provider.RegisterType<DefaultJsonService>();
        provider.RegisterType<SystemTextJsonOptionsFactoryService>();
        provider.RegisterType<HttpClientServiceFactory>();
        provider.RegisterType<IBusinessErrorHandler, EmptyBusinessErrorHandler>();
        provider.RegisterType<ILoggerServiceBase, LoggerServiceCommonImplementationBaseService>();
        provider.RegisterType(typeof(ILoggerService<>), typeof(LoggerServiceCommonImplementationService<>));
        provider.RegisterType<AppVersionService>();
        provider.RegisterType<IPollyPolicyService, PollyPolicyService>();
        provider.RegisterSingleton(new LoggerLastUserActionsService(new TimeService()));
        provider.RegisterSingleton<IGlobalStateService>(new GlobalStateService(provider.Resolve<DefaultJsonService>()));

        provider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        provider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxInlineMainThreadAsyncDispatcher());
        provider.RegisterType<IMainThreadSafeDispatcher, MainThreadSafeDispatcher>();
        provider.RegisterSingleton<IMvxNavigationService>(MvxNavigation = new MvxNavigationService(provider));
        provider.RegisterSingleton<IFragmentStateService>(new Device());
        provider.RegisterSingleton<IViewService>(new Device());
        provider.RegisterSingleton<IDeviceInfo>(new Device());
        provider.RegisterSingleton<IJavaNativeToDotnetExceptionConverter>(new Device());
        provider.RegisterSingleton(Nothing.For<IKeyboardService>());
        provider.RegisterSingleton(Nothing.For<IViewHistoryService>());
        provider.RegisterSingleton(Nothing.For<IDialogService>());
        provider.RegisterSingleton(Nothing.For<IResourceService>());
        provider.RegisterSingleton(Nothing.For<IColorService>());
        provider.RegisterSingleton(Nothing.For<IIconService>());
        provider.RegisterSingleton(Nothing.For<IAudioService>());
        provider.RegisterSingleton(Nothing.For<ICustomToastService>());
        provider.RegisterSingleton(Nothing.For<IDependencyService>());
        provider.RegisterSingleton(Nothing.For<ITextFormattedFactory>());
        provider.RegisterSingleton<INotificationService>(Notifications);
        provider.RegisterSingleton<ILocalizationService>(new KeyLocalization());

        CrossSettings.FilePath = Path.Combine(Directory.CreateTempSubdirectory("easystorage-mobile-").FullName, "settings.json");
        Resolve<IPersistentSettingsService>().SaveSettings(new PersistentSettingsModel { ApiUrl = apiUrl });
    }

    public MvxNavigationService MvxNavigation { get; }

    public RecordingNotifications Notifications { get; } = new();

    public T Resolve<T>() where T : class => MvvmCross.Mvx.IoCProvider!.Resolve<T>();

    /// <summary>
    /// Shows each text as the Android notifications would, keeping it to be read.
    /// </summary>
    public sealed class RecordingNotifications : INotificationService
    {
        public List<string> Shown { get; } = [];

        public void Notify(string text) => Shown.Add(text);

        public void NotifyLong(string text) => Shown.Add(text);

        public void NotifyError(string title, string message) => Shown.Add($"{title}: {message}");
    }

    /// <summary>
    /// The Android string resources are not here: a key stands for its text.
    /// </summary>
    private sealed class KeyLocalization : ILocalizationService
    {
        public string GetString(string key) => key;

        public string GetString(int resourceId) => resourceId.ToString();
    }

    /// <summary>
    /// A platform service whose effects the tests don't look at: each call does nothing and
    /// answers the default of its type (a completed task for the asynchronous ones).
    /// </summary>
    public class Nothing : DispatchProxy
    {
        public static T For<T>() where T : class => Create<T, Nothing>();

        protected override object? Invoke(MethodInfo? method, object?[]? args)
        {
            var type = method!.ReturnType;
            if (type == typeof(Task)) return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result)
                    .Invoke(null, [result.IsValueType ? Activator.CreateInstance(result) : null]);
            }
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// The device and its views: always showing, never saving state, with no native exceptions.
    /// </summary>
    private sealed class Device : IFragmentStateService, IViewService, IDeviceInfo, IJavaNativeToDotnetExceptionConverter
    {
        public bool IsStateSaved() => false;

        public bool IsLastViewVisible() => true;

        public string GetDeviceId() => "tests";

        public string GetDeviceArchitecture() => "x64";

        public Exception Convert(Exception javaNativeException) => javaNativeException;
    }
}
