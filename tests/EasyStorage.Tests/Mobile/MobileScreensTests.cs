using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Models.Location;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Configuration.SettingsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlListView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.Filters;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.ConnectToServerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ConvertProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductBetweenWarehousesView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross.Commands;

namespace EasyStorage.Tests.Mobile;

// Each screen of the app's menu doing its job through its view model against the stand-in server.
[Collection(nameof(MobileCore))]
public class MobileScreensTests(MobileServer server) : IClassFixture<MobileServer>
{
    [Fact]
    public async Task Connect_to_server_fetches_the_shared_data_and_goes_to_the_login()
    {
        var core = new MobileCore(server.Url);
        var screen = await core.Open<ConnectToServerViewModel>();

        await ((IMvxAsyncCommand)screen.Retry).ExecuteAsync();

        Assert.Equal("Stand-in tenant", core.Resolve<IGlobalStateService>().ServerSideTenant!.Name);
        await core.Shown<LoginViewModel>();
    }

    [Fact]
    public async Task Login_logs_the_operator_in_and_opens_the_operator_tasks()
    {
        var core = new MobileCore(server.Url);
        await core.Resolve<SharedDataService>().InitializeAsync();
        var screen = await core.Open<LoginViewModel>();
        screen.UserName = "operator";
        screen.Password = "secret";

        await ((IMvxAsyncCommand)screen.Login).ExecuteAsync();

        Assert.Equal("operator", core.Resolve<IGlobalStateService>().UserData.UserName);
        await core.Shown<OperatorTasksGroupsViewModel>();
    }

    [Fact]
    public async Task Login_with_a_wrong_password_is_refused()
    {
        var core = new MobileCore(server.Url);
        await core.Resolve<SharedDataService>().InitializeAsync();
        var screen = await core.Open<LoginViewModel>();
        screen.UserName = "operator";
        screen.Password = "wrong";

        await ((IMvxAsyncCommand)screen.Login).ExecuteAsync();

        Assert.False(core.Resolve<IGlobalStateService>().UserData?.IsValid ?? false);
        Assert.Contains("! login_invalidusernameorpassword", core.Printed);
    }

    [Fact]
    public async Task Products_finds_a_product_and_shows_its_details()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<ProductsViewModel>();
        screen.Filter = "SKU-1";

        await screen.GetProducts(true);
        await ((IMvxAsyncCommand<ProductRowModel>)screen.ProductSelected).ExecuteAsync(Assert.Single(screen.Products));

        Assert.Equal("5900000000011", (await core.Shown<ProductsProductDetailsMainViewModel>()).ProductDetails!.Barcode);
    }

    [Fact]
    public async Task Locations_finds_a_location_and_shows_the_products_on_it()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var locations = core.Resolve<StoragesLocationsViewModel>();
        locations.ParentViewModel = await core.Open<StoragesMainViewModel>();
        locations.Filter = "A-02";

        await locations.GetLocations(true);
        await ((IMvxAsyncCommand<LocationListRowModel>)locations.LocationSelected).ExecuteAsync(Assert.Single(locations.Locations));
        var details = await core.Shown<StorageDetailsViewModel>();
        await details.GetProductLocations();

        Assert.Contains(details.LocationProducts, p => p.ProductDescription == "Red mug");
    }

    [Fact]
    public async Task Move_product_moves_an_amount_from_one_location_to_another()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<MoveProductViewModel>();
        screen.SourceStorage = await core.ScanStorage("A-01");
        screen.Product = await core.ScanProduct("SKU-1");
        screen.DestinationStorage = await core.ScanStorage("A-02");
        screen.Amount = 2;
        var (source, destination) = (await core.Amount(screen.Product.Id, screen.SourceStorage.Id), await core.Amount(screen.Product.Id, screen.DestinationStorage.Id));

        await screen.MoveHandler();

        Assert.Contains("! move_product_moved", core.Printed);
        Assert.Equal(source - 2, await core.Amount(screen.Product.Id, screen.SourceStorage.Id));
        Assert.Equal(destination + 2, await core.Amount(screen.Product.Id, screen.DestinationStorage.Id));
    }

    [Fact]
    public async Task Move_product_between_warehouses_moves_an_amount_to_the_other_warehouse()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<MoveProductBetweenWarehousesViewModel>();
        screen.SourceStorage = await core.ScanStorage("A-01");
        screen.Product = await core.ScanProduct("SKU-1");
        screen.DestinationStorage = await core.ScanStorage("B-01");
        screen.Amount = 1;
        var destination = await core.Amount(screen.Product.Id, screen.DestinationStorage.Id);

        await screen.MoveHandler();

        Assert.Equal(destination + 1, await core.Amount(screen.Product.Id, screen.DestinationStorage.Id));
    }

    [Fact]
    public async Task Move_container_moves_a_container_to_another_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<MoveContainerViewModel>();
        screen.Container = await core.ScanStorage("C-0002");
        screen.DestinationStorage = await core.ScanStorage("A-02");

        await screen.MoveHandler();

        Assert.Contains("! move_container_to_location_moved", core.Printed);
        Assert.Equal("A-02", (await core.ScanStorage("C-0002")).LocationBarcode);
    }

    [Fact]
    public async Task Move_container_between_warehouses_moves_a_container_to_the_other_warehouse()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<MoveContainerBetweenWarehousesViewModel>();
        screen.Container = await core.ScanStorage("C-0003");
        screen.DestinationStorage = await core.ScanStorage("B-01");

        await screen.MoveHandler();

        Assert.Equal("Second", (await core.ScanStorage("C-0003")).WarehouseName);
    }

    [Fact]
    public async Task Convert_product_turns_an_amount_of_one_product_into_another()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<ConvertProductViewModel>();
        screen.SourceStorage = await core.ScanStorage("A-01");
        screen.SourceProduct = await core.ScanProduct("SKU-1");
        screen.SourceAmount = 2;
        screen.DestinationStorage = await core.ScanStorage("A-02");
        screen.DestinationProduct = await core.ScanProduct("SKU-2");
        screen.DestinationAmount = 1;
        var (source, destination) = (await core.Amount(screen.SourceProduct.Id, screen.SourceStorage.Id), await core.Amount(screen.DestinationProduct.Id, screen.DestinationStorage.Id));

        await screen.ConvertHandler();

        Assert.Equal(source - 2, await core.Amount(screen.SourceProduct.Id, screen.SourceStorage.Id));
        Assert.Equal(destination + 1, await core.Amount(screen.DestinationProduct.Id, screen.DestinationStorage.Id));
    }

    [Fact]
    public async Task Change_inventory_adds_an_amount_of_a_product_on_a_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<ChangeProductInventoryViewModel>();
        screen.SourceStorage = await core.ScanStorage("A-02");
        screen.Product = await core.ScanProduct("SKU-2");
        screen.Amount = 4;
        var amount = await core.Amount(screen.Product.Id, screen.SourceStorage.Id);

        await screen.ChangeInventoryButtonClick.ExecuteAsync();

        Assert.Equal(amount + 4, await core.Amount(screen.Product.Id, screen.SourceStorage.Id));
    }

    [Fact]
    public async Task Settings_saves_the_server_address_and_fetches_the_shared_data_from_it()
    {
        var core = new MobileCore();
        var screen = await core.Open<SettingsViewModel>();
        screen.LoadData();
        screen.AppUrl = server.Url;

        await ((IMvxAsyncCommand)screen.Save).ExecuteAsync();

        Assert.Equal(server.Url, core.Resolve<IPersistentSettingsService>().GetSettings().ApiUrl);
        Assert.True(core.Resolve<IGlobalStateService>().IsDataFromServerInitialized);
    }

    [Fact]
    public async Task Deliveries_opens_a_delivery_and_receives_a_product_on_a_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<DeliveryViewModel>();
        screen.Filter = "DEL-1";
        await screen.GetDeliveries(true);
        await ((IMvxAsyncCommand<DeliveryListRowModel>)screen.DeliverySelected).ExecuteAsync(Assert.Single(screen.Deliveries));
        var delivery = await core.Shown<DeliveryProcessViewModel>();
        await delivery.GetDeliveryProducts();
        var add = core.Resolve<DeliveryProcessAddViewModel>();
        add.ParentViewModel = delivery;
        await core.Show(add);

        add.SelectedProductSearchItem = await core.ScanProduct("SKU-1");
        add.DestinationStorage = await core.ScanStorage("A-03");
        add.AmountInContainer = 5;
        for (var wait = 0; add.Product is null && wait < 100; wait++) await Task.Delay(50);
        await add.AddHandler();
        await delivery.GetDeliveryProducts();

        Assert.Equal((20, 5), (delivery.DeliveryProducts.Single().QuantityOrdered, delivery.DeliveryProducts.Single().QuantityReceived));
        Assert.Equal(5, await core.Amount(add.SelectedProductSearchItem.Id, add.DestinationStorage.Id));
    }

    [Fact]
    public async Task Sale_control_list_opens_the_control_of_the_sale_whose_container_is_scanned()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<ControlSalesListViewModel>();
        screen.Filter = "K-0001";

        await screen.GetSales(true);

        var control = await core.Shown<ControlSingleSaleMainViewModel>();
        Assert.Equal("S-1001", control.Sale.SaleNumber);
        Assert.Equal("K-0001", Assert.Single(control.DataModel.Containers).Barcode);
        Assert.Equal(2, Assert.Single(control.DataModel.SaleProductsStats).QuantityOrdered);
    }

    [Fact]
    public async Task Stocktake_counts_the_products_on_a_location_and_sets_its_stock()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        await core.Resolve<INavigationService>().Navigate<StocktakeOpenViewModel, StocktakeProcessModel>(null!);
        var screen = await core.Shown<StocktakeOpenViewModel>();
        var location = screen.Location = await core.ScanStorage("S-01");

        await screen.ProcessStocktake();
        var add = core.Resolve<StocktakeProductAddViewModel>();
        add.ParentViewModel = await core.Shown<StocktakeProcessViewModel>();
        await core.Show(add);
        var product = add.Product = await core.ScanProduct("SKU-2");
        add.Quantity = 4;
        await add.SaveHandler();
        await ((IMvxAsyncCommand)add.SaveAndClose).ExecuteAsync();

        Assert.Contains("! stocktake_finished", core.Printed);
        Assert.Equal(4, await core.Amount(product.Id, location.Id));
    }

    [Fact]
    public async Task Operator_tasks_open_a_task_group_and_pick_its_product_into_a_pick_container()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var groups = await core.Open<OperatorTasksGroupsViewModel>();
        groups.TasksFilterModel = new OperatorTasksFilterOptionsModel(groups.BaseClassAggregatedService);
        await groups.GetOperatorTasksGroups(true);
        await ((IMvxAsyncCommand<OperatorTaskGroupListRowModel>)groups.OperatorTaskGroupSelected).ExecuteAsync(Assert.Single(groups.OperatorTasksGroups));
        var tasks = core.Resolve<OperatorTaskGroupTasksViewModel>();
        tasks.ParentViewModel = await core.Shown<OperatorTaskGroupMainViewModel>();
        await core.Show(tasks);
        await tasks.ParentViewModel.GetOperatorTasks(true);

        await ((IMvxAsyncCommand<OperatorTaskListRowModel>)tasks.OperatorTaskSelected).ExecuteAsync(Assert.Single(tasks.ParentViewModel.OperatorTasks));
        var pick = await core.Shown<OperatorTaskPickViewModel>();
        pick.InitModel();
        pick.SourceStorage = await core.ScanStorage("A-02");
        pick.Container = await pick.CustomStorageGet("P-0001", null!);
        pick.ProductsSelected = [new ProductsAutocompleteViewModel.ProductSelectedExternalModel(pick.OperatorTaskRowModel.ProductId!.Value, "Red mug", 1)];
        await pick.Pick.ExecuteAsync();

        Assert.Equal(1, await core.Amount(pick.OperatorTaskRowModel.ProductId!.Value, pick.Container.Id));
        Assert.DoesNotContain(pick, core.MvxNavigation.ShownViewModels);
    }
}
