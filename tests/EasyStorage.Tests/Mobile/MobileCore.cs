using EasyStorage.Examples.MobileHost;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView;
using MvvmCross.Navigation;
using Plugin.Settings;

namespace EasyStorage.Tests.Mobile;

/// <summary>
/// The mobile app started as the example that plays Android's part starts it (examples/MobileHost):
/// 002's container configuration with the console in place of Android, its settings kept in a file of
/// the test's own. What the console prints is kept to be read, and the lines that it reads come from
/// <see cref="Typed"/>.
/// </summary>
public sealed class MobileCore
{
    private readonly StringWriter _printed = new();
    private readonly TextWriter _output;

    public MobileCore(string apiUrl = "http://127.0.0.1:9")
    {
        _output = TextWriter.Synchronized(_printed);
        MobileHostSetup.Initialize(new TypedLines(Typed), _output);
        // The test goes on on the app's main thread from its first wait on.
        SynchronizationContext.SetSynchronizationContext(MainThread.Instance);
        CrossSettings.FilePath = Path.Combine(Directory.CreateTempSubdirectory("easystorage-mobile-").FullName, "settings.json");
        Resolve<IPersistentSettingsService>().SaveSettings(new PersistentSettingsModel { ApiUrl = apiUrl });
    }

    public MvxNavigationService MvxNavigation => (MvxNavigationService)Resolve<IMvxNavigationService>();

    /// <summary>The lines typed into the app's dialogs, in turn.</summary>
    public Queue<string> Typed { get; } = new();

    public string Printed
    {
        get
        {
            lock (_output)
                return _printed.ToString();
        }
    }

    public T Resolve<T>() where T : class => MvvmCross.Mvx.IoCProvider!.Resolve<T>();

    /// <summary>The view model last navigated to, shown as its fragment shows it.</summary>
    public Task<T> Shown<T>() where T : BaseViewModel => Show(Assert.IsType<T>(MvxNavigation.ShownViewModels.Last()));

    /// <summary>A view model shown as its fragment shows it, e.g. a tab with its parent set.</summary>
    public Task<T> Show<T>(T viewModel) where T : BaseViewModel => ConsoleScreens.Show(viewModel);

    /// <summary>Navigates to a screen as the app's menu does and shows it.</summary>
    public async Task<T> Open<T>() where T : BaseViewModel
    {
        await Resolve<INavigationService>().Navigate<T>();
        return await Shown<T>();
    }

    public Task<StorageFullModel> ScanStorage(string code) => ConsoleScreens.Storage(code);

    public Task<ProductAutocompleteItemModel> ScanProduct(string code) => ConsoleScreens.Product(code);

    /// <summary>The amount of a product on a storage, as the move screen asks the server for it.</summary>
    public async Task<int> Amount(Guid productId, Guid storageId) =>
        (await Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetProductAmountOnStorageRequest(productId, storageId))).ResponseData.Amount;

    /// <summary>
    /// Fetches the server's shared data and logs the stand-in's operator in with the receiving and control
    /// zones of the data, as the login screen does.
    /// </summary>
    public async Task LogIn()
    {
        await Resolve<SharedDataService>().InitializeAsync(true, false);
        Resolve<IPersistentSettingsService>().SaveLoginSettings(new LoginSettingsModel { UserName = "operator", Password = "secret", ReceiveZoneId = 2, ControlZoneId = 3 });
        var userLoginService = Resolve<UserLoginService>();
        Assert.Equal(UserLoginService.LoginResult.UserLoggedIn, await userLoginService.LogIn("operator", "secret"));
        await userLoginService.ConfigureUserProperties(3, 2);
    }

    /// <summary>Waits, a few seconds at most, for what the app goes on doing after a command has returned.</summary>
    public static async Task Until(Func<Task<bool>> condition)
    {
        for (var wait = 0; !await condition() && wait < 100; wait++) await Task.Delay(50);
        Assert.True(await condition());
    }

    private sealed class TypedLines(Queue<string> lines) : TextReader
    {
        public override string? ReadLine()
        {
            lock (lines)
                return lines.TryDequeue(out var line) ? line : null;
        }
    }
}
