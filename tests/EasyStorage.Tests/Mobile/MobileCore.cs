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
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Dependency;
using EasyStorage.Mobile.Core.Infrastructure.DeviceInfo;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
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
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Infrastructure.Version;
using EasyStorage.Mobile.Core.Infrastructure.Views;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView;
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
        provider.RegisterSingleton<IDependencyService>(new Device());
        provider.RegisterSingleton<ITextFormattedFactory>(new PlainTextFactory());
        provider.RegisterSingleton(Nothing.For<IUpdateToNewVersionService>());
        provider.RegisterSingleton(Nothing.For<IAdminSsoIntentLoginLauncher>());
        provider.RegisterSingleton(Nothing.For<IUserLoginNotificationService>());
        provider.RegisterSingleton(Nothing.For<ISingleSaleControlNotificationService>());
        provider.RegisterSingleton(Nothing.For<IMultiPickControlNotificationService>());
        provider.RegisterSingleton(Nothing.For<IShowProductDetailsDialogViewService>());
        provider.RegisterSingleton<INotificationService>(Notifications);
        provider.RegisterSingleton<ILocalizationService>(new KeyLocalization());

        CrossSettings.FilePath = Path.Combine(Directory.CreateTempSubdirectory("easystorage-mobile-").FullName, "settings.json");
        Resolve<IPersistentSettingsService>().SaveSettings(new PersistentSettingsModel { ApiUrl = apiUrl });
    }

    public MvxNavigationService MvxNavigation { get; }

    public RecordingNotifications Notifications { get; } = new();

    public T Resolve<T>() where T : class => MvvmCross.Mvx.IoCProvider!.Resolve<T>();

    /// <summary>
    /// The view model last navigated to, shown as its fragment shows it (FragmentBase's OnStart
    /// and OnResume, then MvvmCross's ViewAppeared).
    /// </summary>
    public Task<T> Shown<T>() where T : BaseViewModel => Show(Assert.IsType<T>(MvxNavigation.ShownViewModels.Last()));

    /// <summary>
    /// A view model shown as its fragment shows it, e.g. a tab with its parent set.
    /// </summary>
    public async Task<T> Show<T>(T viewModel) where T : BaseViewModel
    {
        viewModel.ConfigureSubscriptions();
        viewModel.ConfigurePropertyChanged();
        viewModel.SetupPropertyWatchers();
        await viewModel.InitializeView();
        viewModel.ConfigureSubscriptionsObsoleteInFuture(false);
        await viewModel.InitializeViewObsoleteInFuture(false);
        viewModel.IsAlreadyInitialized = true;
        await viewModel.ViewAppearedObsoleteInFuture();
        return viewModel;
    }

    /// <summary>
    /// Navigates to a screen as the app's menu does and shows it.
    /// </summary>
    public async Task<T> Open<T>() where T : BaseViewModel
    {
        await Resolve<INavigationService>().Navigate<T>();
        return await Shown<T>();
    }

    /// <summary>
    /// A storage code typed into a screen's storage input, as the input looks it up.
    /// </summary>
    public async Task<StorageFullModel> ScanStorage(string code)
    {
        var input = Resolve<StorageInputControlViewModel>();
        input.StorageCode = code;
        await input.GetAndValidateStorage();
        return input.Storage;
    }

    /// <summary>
    /// A product code typed into a screen's product input, once its search has chosen the product.
    /// </summary>
    public async Task<ProductAutocompleteItemModel> ScanProduct(string code)
    {
        var input = Resolve<ProductAutocompleteInputViewModel>();
        await input.GetAndSetProductSearchItems(code, exactMatch: true);
        for (var wait = 0; input.Product is null && wait < 100; wait++) await Task.Delay(50);
        return input.Product!;
    }

    /// <summary>
    /// The amount of a product on a storage, as the move screen asks the server for it.
    /// </summary>
    public async Task<int> Amount(Guid productId, Guid storageId) =>
        (await Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetProductAmountOnStorageRequest(productId, storageId))).ResponseData.Amount;

    /// <summary>
    /// Fetches the server's shared data and logs the stand-in's operator in, as the login screen does.
    /// </summary>
    public async Task LogIn()
    {
        await Resolve<SharedDataService>().InitializeAsync(true, false);
        Assert.Equal(UserLoginService.LoginResult.UserLoggedIn, await Resolve<UserLoginService>().LogIn("operator", "secret"));
    }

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
    /// Formatted texts as plain text: the parts added, without images and colours.
    /// </summary>
    private sealed class PlainTextFactory : ITextFormattedFactory
    {
        public ITextFormatted Create() => new PlainText();

        private sealed class PlainText : ITextFormatted
        {
            private string _text = "";

            public bool IsEmpty => _text.Length == 0;

            public ITextFormatted AddImage(string name, bool scaleToLineHeight = true) => this;

            public ITextFormatted AddText(string text, bool isBold = false) => Add(text);

            public ITextFormatted AddTextWithColor(string text, System.Drawing.Color color) => Add(text);

            public ITextFormatted AddTextWithColor(string text, System.Drawing.Color foregroundColor, System.Drawing.Color backgroundColor) => Add(text);

            public override string ToString() => _text;

            private PlainText Add(string text)
            {
                _text += text;
                return this;
            }
        }
    }

    /// <summary>
    /// The device and its views: never saving state, the view showing never the last one left (so
    /// a screen can close), with no native exceptions, resolving from the container.
    /// </summary>
    private sealed class Device : IFragmentStateService, IViewService, IDeviceInfo, IJavaNativeToDotnetExceptionConverter, IDependencyService
    {
        public T Resolve<T>() where T : class => MvvmCross.Mvx.IoCProvider!.Resolve<T>();

        public bool IsStateSaved() => false;

        public bool IsLastViewVisible() => false;

        public string GetDeviceId() => "tests";

        public string GetDeviceArchitecture() => "x64";

        public Exception Convert(Exception javaNativeException) => javaNativeException;
    }
}
