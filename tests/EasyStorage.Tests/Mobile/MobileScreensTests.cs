/*
 * Drives the app's screens end to end through their view models against a shared server fixture.
 * Most tests build a MobileCore on server.Url, log in, and open or resolve the view models a user
 * would reach. They set inputs, often storages and products read back through ScanStorage and
 * ScanProduct, then run a command or handler. Each test checks both the printed dialog text and
 * the server's state, read again through Amount, ScanStorage or the authorized API client. Answers
 * to prompts are queued on core.Typed before the command that asks for them runs, and tab view
 * models get their ParentViewModel before core.Show.
 */
using System.Net.Http.Json;
using System.Text.Json;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Models.Location;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Configuration.SettingsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlListView.ViewModels;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveBasketView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveWholeContainerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPutawayView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.ConnectToServerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ChangeProductInventoryView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ConvertProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductBetweenWarehousesView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.MoveProductView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductInventoryMinMaxConfigurationDetailsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView;
using MvvmCross.Commands;

namespace EasyStorage.Tests.Mobile;

// Each screen of the app's menu doing its job through its view model against the stand-in server.
[Collection(nameof(MobileCore))]
public class MobileScreensTests(MobileServer server) : IClassFixture<MobileServer>
{
    /// <summary>
    /// Connecting must both load the tenant from the server and hand over to the login screen; the
    /// test checks each effect separately.
    /// </summary>
    [Fact]
    public async Task Connect_to_server_fetches_the_shared_data_and_goes_to_the_login()
    {
        // Each test builds its own MobileCore, so navigation history, printed output and queued
        // answers never carry over from one test to the next, while the server fixture and its
        // data are shared by the whole class.
        var core = new MobileCore(server.Url);
        var screen = await core.Open<ConnectToServerViewModel>();

        // Retry is cast to IMvxAsyncCommand so the await covers the whole connection attempt; with
        // MvvmCross, a plain ICommand.Execute on an async command does not wait for it to finish.
        await ((IMvxAsyncCommand)screen.Retry).ExecuteAsync();

        Assert.Equal("Stand-in tenant", core.Resolve<IGlobalStateService>().ServerSideTenant!.Name);
        // Shown<LoginViewModel> returns the login screen that Retry navigated to; the test never
        // opens it itself.
        await core.Shown<LoginViewModel>();
    }

    [Fact]
    public async Task Login_logs_the_operator_in_and_opens_the_operator_tasks()
    {
        var core = new MobileCore(server.Url);
        // Login needs the shared server data first, so SharedDataService is initialized directly
        // instead of going through the connect screen.
        await core.Resolve<SharedDataService>().InitializeAsync();
        var screen = await core.Open<LoginViewModel>();
        screen.UserName = "operator";
        screen.Password = "secret";

        await ((IMvxAsyncCommand)screen.Login).ExecuteAsync();

        Assert.Equal("operator", core.Resolve<IGlobalStateService>().UserData.UserName);
        // A successful login moves on to the task groups screen without the test navigating there.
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

        // After a refused login UserData may be null, so the null-conditional falls back to false;
        // the assertion passes whether UserData is missing or marked invalid.
        Assert.False(core.Resolve<IGlobalStateService>().UserData?.IsValid ?? false);
        // Printed collects dialog output as text; a line of "! " plus a resource key is how these
        // tests detect a message, here the refusal key.
        Assert.Contains("! login_invalidusernameorpassword", core.Printed);
    }

    [Fact]
    public async Task Products_finds_a_product_and_shows_its_details()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<ProductsViewModel>();
        screen.Filter = "SKU-1";

        // GetProducts(true) loads the filtered list straight away, and the filter must match
        // exactly one row so that Assert.Single can pass that row to ProductSelected.
        await screen.GetProducts(true);
        await ((IMvxAsyncCommand<ProductRowModel>)screen.ProductSelected).ExecuteAsync(Assert.Single(screen.Products));

        // Selecting the row opens the details screen, whose loaded ProductDetails carry the
        // product's barcode.
        Assert.Equal("5900000000011", (await core.Shown<ProductsProductDetailsMainViewModel>()).ProductDetails!.Barcode);
    }

    [Fact]
    public async Task Locations_finds_a_location_and_shows_the_products_on_it()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // The locations tab is resolved from the container and given the storages screen as its
        // parent; it is never shown, and GetLocations is called directly.
        var locations = core.Resolve<StoragesLocationsViewModel>();
        locations.ParentViewModel = await core.Open<StoragesMainViewModel>();
        locations.Filter = "A-02";

        await locations.GetLocations(true);
        await ((IMvxAsyncCommand<LocationListRowModel>)locations.LocationSelected).ExecuteAsync(Assert.Single(locations.Locations));
        var details = await core.Shown<StorageDetailsViewModel>();
        // The details screen loads its products only on request, so GetProductLocations runs
        // before the check.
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
        // Both starting amounts are read before the move because the server is shared by the class
        // and earlier tests change stock; the tuple evaluates its two awaits left to right.
        var (source, destination) = (await core.Amount(screen.Product.Id, screen.SourceStorage.Id), await core.Amount(screen.Product.Id, screen.DestinationStorage.Id));

        // MoveHandler is awaited directly, so the whole move has completed before the amounts are
        // read.
        await screen.MoveHandler();

        Assert.Contains("! move_product_moved", core.Printed);
        // Worked case: if A-01 held 10 and A-02 held 3 before the move, the checks expect 8 and 5.
        Assert.Equal(source - 2, await core.Amount(screen.Product.Id, screen.SourceStorage.Id));
        Assert.Equal(destination + 2, await core.Amount(screen.Product.Id, screen.DestinationStorage.Id));
    }

    [Fact]
    public async Task Move_product_between_warehouses_moves_an_amount_to_the_other_warehouse()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // With this tenant setting on, the screen fills Amount with the product's whole stock on
        // the source once product or source is set; the next call triggers that.
        core.Resolve<IGlobalStateService>().ServerSideTenantSettings.MobileSettings.ProductSettings.AutoCompleteProductAmountOnMobileMoveProduct = true;
        var screen = await core.Open<MoveProductBetweenWarehousesViewModel>();
        screen.SourceStorage = await core.ScanStorage("A-01");
        screen.Product = await core.ScanProduct("SKU-1");
        await screen.SetProductAmountIfProductOrSourceStorageChanged();
        // The autofilled Amount must equal the stock the server reports for that product on A-01.
        Assert.Equal(await core.Amount(screen.Product.Id, screen.SourceStorage.Id), screen.Amount);
        screen.DestinationStorage = await core.ScanStorage("B-01");
        // Amount is then overwritten to 1, so only one piece crosses to the other warehouse.
        screen.Amount = 1;
        var destination = await core.Amount(screen.Product.Id, screen.DestinationStorage.Id);

        await screen.MoveHandler();

        // Only the destination is checked, as a delta from the amount read just before the move.
        Assert.Equal(destination + 1, await core.Amount(screen.Product.Id, screen.DestinationStorage.Id));
    }

    [Fact]
    public async Task Move_container_moves_a_container_to_another_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<MoveContainerViewModel>();
        // The container is scanned like any storage; after the move, scanning it again reads its
        // new LocationBarcode from the server.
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

        // A container's WarehouseName follows the location it was moved to.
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
        // Worked case: 2 of SKU-1 taken from A-01 become 1 of SKU-2 on A-02, so the source drops
        // by 2 and the destination rises by 1.
        screen.SourceAmount = 2;
        screen.DestinationStorage = await core.ScanStorage("A-02");
        screen.DestinationProduct = await core.ScanProduct("SKU-2");
        screen.DestinationAmount = 1;
        // Starting amounts for both sides are read before the conversion so the checks hold
        // whatever stock earlier tests left.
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

        // ChangeInventoryButtonClick is already typed as an async command, so it needs no cast to
        // be awaited.
        await screen.ChangeInventoryButtonClick.ExecuteAsync();

        Assert.Equal(amount + 4, await core.Amount(screen.Product.Id, screen.SourceStorage.Id));
    }

    [Fact]
    public async Task Settings_saves_the_server_address_and_fetches_the_shared_data_from_it()
    {
        // No address is given here; the settings screen is what supplies it.
        var core = new MobileCore();
        var screen = await core.Open<SettingsViewModel>();
        // LoadData fills the screen from the saved settings, so AppUrl is set after it and the
        // test's address is the one that gets saved.
        screen.LoadData();
        screen.AppUrl = server.Url;

        await ((IMvxAsyncCommand)screen.Save).ExecuteAsync();

        Assert.Equal(server.Url, core.Resolve<IPersistentSettingsService>().GetSettings().ApiUrl);
        // Saving also fetches the server data, which the global state records as initialized.
        Assert.True(core.Resolve<IGlobalStateService>().IsDataFromServerInitialized);
    }

    [Fact]
    public async Task Settings_after_login_lists_the_login_s_receive_and_control_zones_and_saves_them()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<SettingsViewModel>();
        screen.LoadData();

        // After login each zone list holds one entry, ids 2 and 3; saving without changes stores
        // those ids in the login settings.
        Assert.Equal((2, 3), (Assert.Single(screen.ReceiveZones).Id, Assert.Single(screen.ControlZones).Id));
        await ((IMvxAsyncCommand)screen.Save).ExecuteAsync();

        var login = core.Resolve<IPersistentSettingsService>().GetLoginSettings();
        Assert.Equal((2, 3), (login.ReceiveZoneId, login.ControlZoneId));
    }

    [Fact]
    public async Task Deliveries_opens_a_delivery_and_receives_a_product_on_a_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var screen = await core.Open<DeliveryViewModel>();
        screen.Filter = "DEL-1";
        // The filter must match a single delivery for Assert.Single to pass it to
        // DeliverySelected.
        await screen.GetDeliveries(true);
        await ((IMvxAsyncCommand<DeliveryListRowModel>)screen.DeliverySelected).ExecuteAsync(Assert.Single(screen.Deliveries));
        var delivery = await core.Shown<DeliveryProcessViewModel>();
        // The delivery's products are loaded before the add tab is shown.
        await delivery.GetDeliveryProducts();
        // The add tab is resolved and given the delivery screen as parent before it is shown.
        var add = core.Resolve<DeliveryProcessAddViewModel>();
        add.ParentViewModel = delivery;
        await core.Show(add);

        add.SelectedProductSearchItem = await core.ScanProduct("SKU-1");
        add.DestinationStorage = await core.ScanStorage("A-03");
        add.AmountInContainer = 5;
        // Setting the search item loads Product in the background, so this waits for it: at most
        // 100 rounds of 50 ms, about 5 seconds; if Product is still null, AddHandler runs anyway.
        for (var wait = 0; add.Product is null && wait < 100; wait++) await Task.Delay(50);
        await add.AddHandler();
        // The products are reloaded so the received quantity reflects the add.
        await delivery.GetDeliveryProducts();

        // The delivery's single line ordered 20; the 5 just received must show on it.
        Assert.Equal((20, 5), (delivery.DeliveryProducts.Single().QuantityOrdered, delivery.DeliveryProducts.Single().QuantityReceived));
        // Unlike the move tests this is an exact amount, so it holds only if A-03 had none of that
        // product before.
        Assert.Equal(5, await core.Amount(add.SelectedProductSearchItem.Id, add.DestinationStorage.Id));
    }

    [Fact]
    public async Task Sale_control_list_opens_the_control_of_the_sale_whose_container_is_scanned()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();

        // OpenControl filters the sale control list by the container barcode; the sale's own data
        // decides that a single sale control opens.
        var control = await OpenControl<ControlSingleSaleMainViewModel>(core, "K-0001");

        Assert.Equal("S-1001", control.Sale.SaleNumber);
        Assert.Equal("K-0001", Assert.Single(control.DataModel.Containers).Barcode);
        Assert.Equal(2, Assert.Single(control.DataModel.SaleProductsStats).QuantityOrdered);
    }

    [Fact]
    public async Task Stocktake_counts_the_products_on_a_location_and_sets_its_stock()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // The stocktake screen is reached by navigating with a null model, then fetched through
        // Shown.
        await core.Resolve<INavigationService>().Navigate<StocktakeOpenViewModel, StocktakeProcessModel>(null!);
        var screen = await core.Shown<StocktakeOpenViewModel>();
        // The scanned location is kept so its stock can be read once the count is saved.
        var location = screen.Location = await core.ScanStorage("S-01");

        await screen.ProcessStocktake();
        var add = core.Resolve<StocktakeProductAddViewModel>();
        add.ParentViewModel = await core.Shown<StocktakeProcessViewModel>();
        await core.Show(add);
        var product = add.Product = await core.ScanProduct("SKU-2");
        add.Quantity = 4;
        // SaveHandler records the counted quantity, and SaveAndClose then finishes the stocktake,
        // which prints the finished message.
        await add.SaveHandler();
        await ((IMvxAsyncCommand)add.SaveAndClose).ExecuteAsync();

        Assert.Contains("! stocktake_finished", core.Printed);
        // A stocktake sets stock rather than adding to it, so the location must hold exactly the 4
        // counted.
        Assert.Equal(4, await core.Amount(product.Id, location.Id));
    }

    [Fact]
    public async Task Operator_tasks_open_a_task_group_and_pick_its_product_into_a_pick_container()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();

        // PickForm opens task 401 of group 302, scans A-02 and pick container P-0001, and selects
        // one piece of the task's product.
        var pick = await PickForm(core, Id("302"), Id("401"), "A-02", "P-0001", "Red mug");
        await pick.Pick.ExecuteAsync();

        // One piece of the task's product must now lie in the pick container.
        Assert.Equal(1, await core.Amount(pick.OperatorTaskRowModel.ProductId!.Value, pick.Container.Id));
        // A finished pick closes its form, so it is no longer among the shown view models.
        Assert.DoesNotContain(pick, core.MvxNavigation.ShownViewModels);
    }

    [Fact]
    public async Task Pick_and_finish_container_picks_the_product_finishes_the_container_and_makes_its_move_basket_task()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var pick = await PickForm(core, Id("30e"), Id("411"), "A-01", "P-0004", "Blue mug");
        // One answer is queued for the prompt that picking and finishing the container raises.
        core.Typed.Enqueue("2");

        await ((IMvxAsyncCommand)pick.PickAndFinishContainerCommand).ExecuteAsync();

        Assert.Contains("! operator_task_pick_container_has_been_finished", core.Printed);
        Assert.Equal(1, await core.Amount(pick.OperatorTaskRowModel.ProductId!.Value, pick.Container.Id));
        // The quick actions request for the container reports its basket as finished.
        Assert.True((await core.Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetQuickActionsRequest("P-0004"))).ResponseData.Basket.IsFinished);
        // Finishing the container leaves group 30e with exactly one task, a PickMoveBasket whose
        // source is the finished container.
        var moveBasket = Assert.Single(await Tasks(core, Id("30e")));
        Assert.Equal((OperatorTaskType.PickMoveBasket, "P-0004"), (moveBasket.OperatorTaskTypeId, moveBasket.SourceStorage.Barcode));
    }

    [Fact]
    public async Task A_putaway_task_takes_its_amount_from_the_receiving_container_to_its_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // OpenTask opens group 303 and selects task 402, returning the putaway form that it shows.
        var putaway = await OpenTask<OperatorTaskPutawayViewModel>(core, Id("303"), Id("402"));

        // The putaway has no command of its own in this test; scanning the source and the
        // destination is enough to complete it.
        putaway.SourceStorage = await core.ScanStorage("R-0001");
        putaway.DestinationStorage = await core.ScanStorage("A-04");

        // Completion happens in the background, so the test waits until the form has closed before
        // it reads stock.
        await MobileCore.Until(() => Task.FromResult(!core.MvxNavigation.ShownViewModels.Contains(putaway)));
        Assert.Equal(4, await core.Amount(Id("0d1"), Id("501")));
        // The group's only task is done, so the server lists no tasks for it.
        Assert.Empty(await Tasks(core, Id("303")));
    }

    [Fact]
    public async Task A_replenishment_task_moves_the_product_to_the_scanned_location()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var replenishment = await OpenTask<OperatorTaskProductReplenishmentViewModel>(core, Id("304"), Id("403"));
        // InitModel prepares the form before any input is set.
        replenishment.InitModel();
        replenishment.SourceStorage = await core.ScanStorage("A-05");
        replenishment.Product = await core.ScanProduct("SKU-2");
        // The destination input takes shelf locations only, as the replenishment fragment sets it.
        var notShelf = core.Resolve<StorageInputControlViewModel>();
        // A-04 is refused with the not-in-shelf-zone code once the flag is on.
        notShelf.AllowLocationsOnlyWhenInShelfZone = true;
        notShelf.StorageCode = "A-04";
        Assert.False(await notShelf.GetAndValidateStorage());
        Assert.Equal("storage_input_error_location_not_in_shelf_zone_error", notShelf.StorageValidationErrorCode);
        // A fresh input control with the same flag accepts S-02, and its validated Storage becomes
        // the task's destination.
        var destination = core.Resolve<StorageInputControlViewModel>();
        destination.AllowLocationsOnlyWhenInShelfZone = true;
        destination.StorageCode = "S-02";
        Assert.True(await destination.GetAndValidateStorage());
        replenishment.DestinationStorage = destination.Storage;

        await ((IMvxAsyncCommand)replenishment.Replenish).ExecuteAsync();

        // After the replenishment, the server must report these two amounts of the task's product
        // on the two storages.
        Assert.Equal(2, await core.Amount(Id("0d2"), Id("503")));
        Assert.Equal(3, await core.Amount(Id("0d2"), Id("502")));
    }

    [Fact]
    public async Task A_pick_move_basket_task_takes_the_basket_to_its_destination()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var move = await OpenTask<OperatorTaskPickMoveBasketViewModel>(core, Id("305"), Id("404"));
        move.SourceStorage = await core.ScanStorage("P-0002");
        move.DestinationStorage = await core.ScanStorage("D-02");

        // MoveHandler carries the basket P-0002 to D-02, and the finished task closes its form.
        await move.MoveHandler();

        Assert.Equal("D-02", (await core.ScanStorage("P-0002")).LocationBarcode);
        Assert.DoesNotContain(move, core.MvxNavigation.ShownViewModels);
    }

    [Fact]
    public async Task A_pick_move_whole_container_task_takes_the_container_to_its_destination()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var move = await OpenTask<OperatorTaskPickMoveWholeContainerViewModel>(core, Id("306"), Id("405"));
        move.SourceStorage = await core.ScanStorage("W-0001");
        move.DestinationStorage = await core.ScanStorage("D-02");

        // The whole container W-0001 moves to D-02, and group 306 then has no open tasks.
        await move.MoveHandler();

        Assert.Equal("D-02", (await core.ScanStorage("W-0001")).LocationBarcode);
        Assert.Empty(await Tasks(core, Id("306")));
    }

    [Fact]
    public async Task A_task_skipped_with_a_reason_leaves_the_group_s_tasks()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var pick = await OpenTask<OperatorTaskPickViewModel>(core, Id("307"), Id("406"));
        // Two answers are queued before Skip, one for each prompt the skip flow is expected to
        // raise.
        core.Typed.Enqueue("1");
        core.Typed.Enqueue("1");

        await ((IMvxAsyncCommand)pick.Skip).ExecuteAsync();

        // The printed reason list must show the first reason; the dialog that follows reports that
        // no other task was created.
        Assert.Contains("1) No access to the location", core.Printed);
        Assert.Contains("[OperatorTaskAnotherTaskHasNotBeenCreatedDialog] pick_another_task_has_not_been_created", core.Printed);
        Assert.Empty(await Tasks(core, Id("307")));
        Assert.DoesNotContain(pick, core.MvxNavigation.ShownViewModels);
    }

    [Fact]
    public async Task A_task_left_is_no_longer_the_operator_s()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var replenishment = await OpenTask<OperatorTaskProductReplenishmentViewModel>(core, Id("308"), Id("407"));
        // Opening the task makes the operator its performer, which the server reports before the
        // test leaves.
        Assert.NotNull(Assert.Single(await Tasks(core, Id("308"))).PerformerUserId);

        // Leaving the form by back press, with an empty callback, releases the task, so its
        // performer is cleared on the server.
        await replenishment.OnBackPressed(() => { });

        Assert.Null(Assert.Single(await Tasks(core, Id("308"))).PerformerUserId);
    }

    [Fact]
    public async Task Tasks_to_assign_are_assigned_to_the_operator_once_some_are_checked()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var tasks = await OpenGroup(core, Id("309"));
        var toAssign = core.Resolve<OperatorTaskGroupTasksToAssignListViewModel>();
        toAssign.ParentViewModel = tasks.ParentViewModel;
        await core.Show(toAssign);
        // The parent's task list is reloaded once the assignment tab is shown, so the tab has rows
        // to check.
        await tasks.ParentViewModel.GetOperatorTasks(true, true);

        // Running the command with nothing checked only prints a hint to check some tasks.
        await toAssign.AssignTasksCommand.ExecuteAsync();
        Assert.Contains("! operator_task_gropu_tasks_to_assign_check_some_tasks", core.Printed);
        // Checking the first part header row is enough for the second run to assign tasks.
        toAssign.TasksToAssignList.First(t => t.IsTasksPartHeader).Checked = true;
        await toAssign.AssignTasksCommand.ExecuteAsync();

        Assert.Contains("! global_operation_succeeded", core.Printed);
        // After assignment every task of group 309 lists the logged-in operator among its assigned
        // users.
        Assert.All(await Tasks(core, Id("309")), t => Assert.Contains(core.Resolve<IGlobalStateService>().UserData.Id, t.AssignedUsersIds));
    }

    [Fact]
    public async Task A_multi_pick_group_is_created_from_the_checked_sales()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var sales = core.Resolve<OperatorTaskCreateMultiPickGroupSalesListViewModel>();
        sales.ParentViewModel = await core.Open<OperatorTaskCreateMultiGroupMainViewModel>();
        await core.Show(sales);
        // The sales available for grouping are loaded, and the test expects exactly these two, in
        // this order.
        await sales.GetSalesToGroup(true);
        Assert.Equal(["S-2001 ( |  | 0 kg)", "S-2002 ( |  | 0 kg)"], sales.Sales.Select(s => s.SaleInfo));
        foreach (var sale in sales.Sales) sale.IsChecked = true;
        // Every sale is checked and one answer is queued for the prompt raised by Group.
        core.Typed.Enqueue("2");

        await ((IMvxAsyncCommand)sales.Group).ExecuteAsync();

        Assert.Contains("! operator_task_create_multi_group_success", core.Printed);
        // Grouped sales leave the list, and the task groups screen then shows a multi group with 2
        // tasks, one per sale.
        Assert.Empty(sales.Sales);
        var groups = await core.Open<OperatorTasksGroupsViewModel>();
        await groups.GetOperatorTasksGroups(true);
        Assert.Equal(2, groups.OperatorTasksGroups.Single(g => g.IsMultiGroup).TaskCounter);
    }

    [Fact]
    public async Task A_stocktake_task_counts_its_location_and_is_done()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // Group 30a holds the tasks of all four stocktake tests, so each test checks that its own
        // task id is gone rather than that the group is empty.
        var open = await OpenTask<StocktakeOpenViewModel>(core, Id("30a"), Id("40a"));
        open.Location = await core.ScanStorage("S-03");
        await open.ProcessStocktake();
        // StocktakeAdd fetches the stocktake process screen that ProcessStocktake opened and shows
        // its product tab.
        var add = await StocktakeAdd(core);
        add.Product = await core.ScanProduct("SKU-1");
        add.Quantity = 2;

        await add.SaveHandler();
        await ((IMvxAsyncCommand)add.SaveAndClose).ExecuteAsync();

        // Counting 2 of the product sets that amount on the storage the task's location maps to.
        Assert.Equal(2, await core.Amount(Id("0d1"), Id("507")));
        Assert.DoesNotContain(await Tasks(core, Id("30a")), t => t.Id == Id("40a"));
    }

    [Fact]
    public async Task A_stocktake_task_skipped_with_a_reason_leaves_the_group_s_tasks()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var open = await OpenTask<StocktakeOpenViewModel>(core, Id("30a"), Id("40b"));
        // One answer is queued for the skip prompt; the skipped task leaves the group and its form
        // closes.
        core.Typed.Enqueue("2");

        await ((IMvxAsyncCommand)open.Skip).ExecuteAsync();

        Assert.DoesNotContain(await Tasks(core, Id("30a")), t => t.Id == Id("40b"));
        Assert.DoesNotContain(open, core.MvxNavigation.ShownViewModels);
    }

    [Fact]
    public async Task A_stocktake_task_on_a_missing_container_takes_the_container_s_stock_off()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var open = await OpenTask<StocktakeOpenViewModel>(core, Id("30a"), Id("40c"));
        // The task scans both a container and the location it should be on before the stocktake is
        // processed.
        open.Container = await core.ScanStorage("M-0001");
        open.Location = await core.ScanStorage("A-08");
        await open.ProcessStocktake();
        var add = await StocktakeAdd(core);

        // Reporting the container as missing takes its stock to 0 and completes the task without a
        // count.
        await add.MissingContainerHandler();

        Assert.Equal(0, await core.Amount(Id("0d2"), Id("604")));
        Assert.DoesNotContain(await Tasks(core, Id("30a")), t => t.Id == Id("40c"));
    }

    [Fact]
    public async Task A_stocktake_task_on_an_empty_location_takes_its_stock_off()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var open = await OpenTask<StocktakeOpenViewModel>(core, Id("30a"), Id("40d"));
        open.Location = await core.ScanStorage("S-05");
        await open.ProcessStocktake();
        var add = await StocktakeAdd(core);
        // One answer is queued for the confirmation that EmptyStorageHandler asks before it takes
        // the location's stock to 0.
        core.Typed.Enqueue("2");

        await add.EmptyStorageHandler();

        Assert.Equal(0, await core.Amount(Id("0d2"), Id("50a")));
        Assert.DoesNotContain(await Tasks(core, Id("30a")), t => t.Id == Id("40d"));
    }

    [Fact]
    public async Task A_delivery_container_is_locked_unlocked_and_deleted()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // OpenDeliveryContainer opens delivery DEL-2 and its container R-0002; only the
        // container's products screen is needed here.
        var (_, _, storage) = await OpenDeliveryContainer(core, "DEL-2", "R-0002");
        // The lock prompts take a reason and then one more answer, both queued before the lock
        // runs.
        core.Typed.Enqueue("damaged");
        core.Typed.Enqueue("1");

        await ((IMvxAsyncCommand)storage.LockCommand).ExecuteAsync();
        // Each state change is checked by scanning the container again on the server.
        Assert.True((await core.ScanStorage("R-0002")).IsLocked);
        await ((IMvxAsyncCommand)storage.UnlockCommand).ExecuteAsync();
        Assert.False((await core.ScanStorage("R-0002")).IsLocked);
        // A further answer is queued for the delete confirmation, whose message is then printed.
        core.Typed.Enqueue("2");
        await ((IMvxAsyncCommand)storage.DeleteCommand).ExecuteAsync();

        Assert.Contains("! delivery_process_delete_storage_confirmation", core.Printed);
        // A deleted container can no longer be scanned, so ScanStorage returns null.
        Assert.Null(await core.ScanStorage("R-0002"));
    }

    [Fact]
    public async Task A_received_delivery_container_is_released_with_a_putaway_task_and_the_delivery_finished()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var (delivery, containers, storage) = await OpenDeliveryContainer(core, "DEL-3", "R-0003");
        // The container's products are loaded first, and with them both the release and delete
        // buttons become visible.
        await storage.GetStorageDeliveryProducts();
        Assert.True(storage.IsReleaseButtonVisible && storage.IsDeleteButtonVisible);
        core.Typed.Enqueue("2");

        // Release is confirmed with the queued answer, and the containers list regroups in the
        // background; the wait ends when it holds the released header followed by R-0003.
        await ((IMvxAsyncCommand)storage.ReleaseCommand).ExecuteAsync();
        await MobileCore.Until(() => Task.FromResult(containers.DeliveryContainers.Select(c => c.IsHeader ? c.Header : c.Name).SequenceEqual(["delivery_process_container_released", "R-0003"])));
        var add = core.Resolve<DeliveryProcessAddViewModel>();
        add.ParentViewModel = delivery;
        await core.Show(add);
        core.Typed.Enqueue("2");
        // Completing the delivery from the add tab, confirmed with another queued answer, releases
        // it for transport.
        await ((IMvxAsyncCommand)add.Complete).ExecuteAsync();

        Assert.Contains("! delivery_process_realease_storage_for_transport_completed", core.Printed);
        // The server then holds a task group named after the delivery whose only task is a
        // putaway.
        var putaway = (await core.Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetOperatorTasksRequest { Skip = 0, Take = 50 })).ResponseData
            .Single(g => g.GroupName == "DEL-3");
        Assert.Equal(OperatorTaskType.Putaway, Assert.Single(await Tasks(core, putaway.Id)).OperatorTaskTypeId);
        var deliveries = await core.Open<DeliveryViewModel>();
        deliveries.Filter = "DEL-3";
        await deliveries.GetDeliveries(true);
        // A completed delivery is no longer listed under its number.
        Assert.Empty(deliveries.Deliveries);
    }

    [Fact]
    public async Task Quick_actions_finish_a_pick_container()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var quickActions = core.Resolve<QuickActionsViewModel>();
        quickActions.Filter = "P-0003";
        // GetData loads the quick actions for the filtered container, whose first item must be a
        // basket item.
        await quickActions.GetData();

        await ((IMvxAsyncCommand)Assert.IsType<BasketItemViewModel>(quickActions.Items.First()).FinishContainerClick).ExecuteAsync();

        Assert.Contains("! operator_task_pick_container_has_been_finished", core.Printed);
        // After finishing, the data is reloaded and the finish button of that basket is hidden.
        await quickActions.GetData();
        Assert.False(Assert.IsType<BasketItemViewModel>(quickActions.Items.First()).ButtonFinishContainerIsVisible);
    }

    [Fact]
    public async Task A_location_is_locked_with_a_reason_and_unlocked()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var locations = core.Resolve<StoragesLocationsViewModel>();
        locations.ParentViewModel = await core.Open<StoragesMainViewModel>();
        locations.Filter = "A-09";
        await locations.GetLocations(true);
        // The single match for A-09 opens its details screen.
        await ((IMvxAsyncCommand<LocationListRowModel>)locations.LocationSelected).ExecuteAsync(Assert.Single(locations.Locations));
        var details = await core.Shown<StorageDetailsViewModel>();
        // The lock reason and one more answer are queued before the lock prompts run.
        core.Typed.Enqueue("broken shelf");
        core.Typed.Enqueue("2");

        // LockCommand and UnlockCommand run through plain Execute, which does not wait for them,
        // so each effect is awaited by polling the location on the server.
        details.LockCommand.Execute(null);
        await MobileCore.Until(async () => (await core.ScanStorage("A-09")).IsLocked);
        details.UnlockCommand.Execute(null);

        await MobileCore.Until(async () => !(await core.ScanStorage("A-09")).IsLocked);
    }

    [Fact]
    public async Task The_free_locations_of_a_warehouse_are_listed_by_their_kind()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // The container details view model is only a parent for the two tabs and is never shown
        // itself.
        var details = core.Resolve<StorageInputControlContainerDetailsViewModel>();
        var counts = core.Resolve<StorageInputControlContainerDetailsFreeLocationCountsViewModel>();
        counts.ParentViewModel = details;
        await core.Show(counts);
        var locations = core.Resolve<StorageInputControlContainerDetailsFreeLocationsViewModel>();
        locations.ParentViewModel = details;
        await core.Show(locations);

        // Choosing the count for warehouse Main, Owner and the MultipleWithInternalBalance
        // location kind fills the free locations tab.
        counts.FreeLocationCountsSelectedCommand.Execute(counts.FreeLocationCounts.First(c => c.WarehouseNameWithOwner == "Main, Owner" && c.LocationTypeId == (int)StorageTypeInZone.MultipleWithInternalBalance));

        // The list fills in the background; A-10 must appear in it, while A-01 must not.
        await MobileCore.Until(() => Task.FromResult(locations.FreeLocations.Any(l => l.Barcode == "A-10")));
        Assert.DoesNotContain(locations.FreeLocations, l => l.Barcode == "A-01");
    }

    [Fact]
    public async Task A_product_s_details_show_its_stock_levels_units_and_min_max()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var products = await core.Open<ProductsViewModel>();
        products.Filter = "SKU-3";
        await products.GetProducts(true);
        await ((IMvxAsyncCommand<ProductRowModel>)products.ProductSelected).ExecuteAsync(Assert.Single(products.Products));
        var main = await core.Shown<ProductsProductDetailsMainViewModel>();
        var stockLevels = core.Resolve<ProductsProductDetailsStockLevelsViewModel>();
        stockLevels.ParentViewModel = main;
        var units = core.Resolve<ProductsProductDetailsUnitsViewModel>();
        units.ParentViewModel = main;
        // The min/max details screen is shown on its own, without a parent.
        var minMax = await core.Show(core.Resolve<ProductInventoryMinMaxConfigurationDetailsViewModel>());

        await core.Show(stockLevels);
        await core.Show(units);
        // Setting Product loads the min/max details in the background, which the later wait
        // covers.
        minMax.Product = await core.ScanProduct("SKU-3");

        // SKU-3 is stocked in one warehouse, Main, with 7 in its storage zones.
        Assert.Equal(("Main", 7), (Assert.Single(stockLevels.ProductStockLevels).WarehouseName, stockLevels.ProductStockLevels[0].StorageZonesQuantity));
        // The product's two units are listed in this order, piece first and then box.
        Assert.Equal(["Piece (pcs)", "Box (box)"], units.ProductUnits.Select(u => u.UnitDescription));
        await MobileCore.Until(() => Task.FromResult(minMax.InventoryDetails?.Count == 1));
        // The one min/max entry reads as label, current stock, and min/max as 10/40.
        Assert.Equal(("Shop", "7", "10/40"), (minMax.InventoryDetails[0].Label, minMax.InventoryDetails[0].LeftText, minMax.InventoryDetails[0].RightText));
    }

    [Fact]
    public async Task A_single_sale_control_finishes_the_container_once_its_products_are_controlled_then_verifies_the_sale_and_asks_for_the_waybills()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // ScanIntoControl opens the control for K-0002, shows its product tab, sets 2 of SKU-1 and
        // queues one answer.
        var (control, form) = await ScanIntoControl(core, "K-0002", "SKU-1", 2);
        var containers = core.Resolve<ControlSingleSaleContainersListViewModel>();
        containers.ParentViewModel = control;
        // The containers tab is shown so that the control can finish the container.
        await core.Show(containers);

        await form.ConfirmProductAmount();
        // Finishing the container is asynchronous, so the test waits for its message before
        // finishing the control without the comment step.
        await MobileCore.Until(() => Task.FromResult(core.Printed.Contains("! control_container_has_been_finished")));
        await control.TryFinishControl(false);

        // Finished once, when its products were controlled; not as soon as the sale opened.
        Assert.Single(core.Printed.Split('\n'), line => line == "! control_container_has_been_finished");
        // The scan notice names the sale and the controlled amount and product.
        Assert.Contains("[NotifyControlScanDialog] S-3001: 2 x Blue mug", core.Printed);
        // Once fully controlled, the sale's state on the server is Verified.
        Assert.Equal(SaleState.Verified, (await Sale(core, "S-3001")).SaleStateId);
        // Waybill printing appears only in the server's own output, in the background, so it is
        // polled.
        await MobileCore.Until(() => Task.FromResult(server.Output.Contains("Waybills of S-3001 printed on printer-1")));
    }

    [Fact]
    public async Task A_product_that_is_not_the_sale_s_is_not_confirmed_in_its_control()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var (_, form) = await ScanIntoControl(core, "K-0002", "SKU-2", 1);

        await form.ConfirmProductAmount();

        // The rejection message names the amount and the SKU that does not belong to the sale.
        Assert.Contains("! 1 x SKU-2: control_pick_scanned_product_is_not_from_sales", core.Printed);
    }

    [Fact]
    public async Task The_control_comment_typed_when_a_sale_s_control_is_finished_goes_to_the_sale()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var control = await OpenControl<ControlSingleSaleMainViewModel>(core, "K-0004");
        // The control comment and one more answer are queued for the prompts of
        // TryFinishControl(true).
        core.Typed.Enqueue("fragile");
        core.Typed.Enqueue("1");

        await control.TryFinishControl(true);

        // The server writes the comment it stores for the sale to its output, which is polled.
        await MobileCore.Until(() => Task.FromResult(server.Output.Contains("Control comment of S-3002: fragile")));
    }

    [Fact]
    public async Task A_dispatch_package_added_to_a_sale_becomes_the_current_one_and_is_listed()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        // The packages control is shown standalone; setting PackageMetadata with the sale id loads
        // its current package in the background.
        var packages = await core.Show(core.Resolve<DispatchPackagesControlViewModel>());
        packages.PackageMetadata = new DispatchPackagesControlViewModel.DispatchPackageMetadata { SaleId = Id("204") };
        await MobileCore.Until(() => Task.FromResult(packages.PackageModel is not null));
        var first = packages.PackageModel.DispatchPackageNumber;

        // Adding a package makes the new one current, so its number differs from the first.
        await packages.AddPackageCommand.ExecuteAsync();
        Assert.NotEqual(first, packages.PackageModel.DispatchPackageNumber);
        core.Typed.Enqueue("1");
        // Clicking the package number offers the sale's packages; the queued answer picks the
        // first one back.
        await packages.DispatchPackageNumberClicked.ExecuteAsync();

        Assert.Equal(first, packages.PackageModel.DispatchPackageNumber);
    }

    [Fact]
    public async Task A_multi_pick_control_is_started_from_a_container_left_and_its_sales_confirmed()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var control = await OpenControl<ControlMultiPickMainViewModel>(core, "K-0003");
        // Leaving the control by back press and opening it again checks that a multi pick control
        // can be resumed from a container that was left.
        await control.OnBackPressed(() => { });
        control = await OpenControl<ControlMultiPickMainViewModel>(core, "K-0003");
        var form = core.Resolve<ControlMultiPickProductFormViewModel>();
        form.ParentViewModel = control;
        await core.Show(form);
        var sales = core.Resolve<ControlMultiPickSalesListViewModel>();
        sales.ParentViewModel = control;
        await core.Show(sales);
        // Stats and the sale list are refreshed before the product is confirmed.
        await control.RefreshStatsAndSaleList();
        control.DataModel.ProductToConfirm = await core.ScanProduct("SKU-1");
        form.Amount = 1;

        await form.ConfirmProductInMultiPickGroup();
        // Confirming one piece of SKU-1 in the multi pick group leaves sale 206 with one
        // controlled piece.
        Assert.Equal(1, (await Stats(core, Id("206"))).Single().QuantityControlled);
        // Confirming all without control then brings every product's controlled quantity up to its
        // picked quantity in the multi pick stats.
        await sales.ConfirmAllWithoutControlCommand.ExecuteAsync();

        Assert.All(await Stats(core, Id("206"), true), p => Assert.Equal(p.QuantityPicked, p.QuantityControlled));
    }

    [Fact]
    public async Task The_admin_signs_in_with_the_code_of_the_sign_in_and_the_operator_tasks_open()
    {
        var core = new MobileCore(server.Url);
        // Shared data is loaded first, as in the other login tests; this account's password sends
        // login through a separate admin sign-in step.
        await core.Resolve<SharedDataService>().InitializeAsync();
        var login = await core.Open<LoginViewModel>();
        login.UserName = "admin@easystorage.io";
        login.Password = "adminsso";
        // The queued answer is what the admin sign-in prompt consumes, and it is printed with that
        // prompt's tag.
        core.Typed.Enqueue("admin@easystorage.io");

        await ((IMvxAsyncCommand)login.Login).ExecuteAsync();

        Assert.Contains("[admin sign-in] admin@easystorage.io", core.Printed);
        // The groups screen opens in the background, so the test waits until it is the last shown
        // view model.
        await MobileCore.Until(() => Task.FromResult(core.MvxNavigation.ShownViewModels.LastOrDefault() is OperatorTasksGroupsViewModel));
        Assert.Equal("admin@easystorage.io", core.Resolve<IGlobalStateService>().UserData.UserName);
    }

    [Fact]
    public async Task Settings_update_check_shows_the_version_on_offer_and_nothing_when_there_is_none()
    {
        var core = new MobileCore(server.Url);
        // Against the normal fixture server, the update check offers nothing and prints no
        // download message.
        await (await core.Open<SettingsViewModel>()).CheckForUpdate();
        Assert.DoesNotContain("global_app_update_downloading_new_version", core.Printed);

        // A settings file offering version 9.9.9 for application type 0 is written to a fresh temp
        // folder, and a second server is started from it.
        var settings = Path.Combine(Directory.CreateTempSubdirectory("easystorage-server-").FullName, "server.settings.json");
        File.WriteAllText(settings, """{ "Versions": [ { "ApplicationType": 0, "Folder": ".", "AppVersion": { "Major": 9, "Minor": 9, "Build": 9, "InformationalVersion": "9.9.9", "ShortVersion": "9.9.9" } } ] }""");
        // The using disposes this second server when the test ends.
        using var offering = MobileServer.WithSettings(settings);
        core = new MobileCore(offering.Url);
        await (await core.Open<SettingsViewModel>()).CheckForUpdate();

        // The download message names the offered version and the updates address of that server
        // for application type 0.
        Assert.Contains($"! global_app_update_downloading_new_version 9.9.9 from {offering.Url}/updates/0", core.Printed);
    }

    [Fact]
    public async Task A_group_assignment_changed_by_another_operator_reaches_the_task_groups_screen_through_the_hub()
    {
        var core = new MobileCore(server.Url);
        await core.LogIn();
        var settings = core.Resolve<IPersistentSettingsService>();
        var address = settings.GetSettings();
        // The hub service is first initialized against a free port, then saved back to the fixture
        // address and initialized again, so the update must arrive over the second connection.
        address.ApiUrl = $"http://127.0.0.1:{Driver.DriverProcesses.FreePort()}";
        settings.SaveSettings(address);
        await core.Resolve<ISignalRService>().Initialize();
        address.ApiUrl = server.Url;
        settings.SaveSettings(address);
        await core.Resolve<ISignalRService>().Initialize();
        var groups = await core.Open<OperatorTasksGroupsViewModel>();
        await groups.GetOperatorTasksGroups(true);
        // The group object held here is the one the hub update has to change in place.
        var group = groups.OperatorTasksGroups.Single(g => g.Id == Id("30d"));

        // A second operator works through raw HTTP: it logs in, takes the access token from
        // responseData, and sends it as a bearer header.
        using var other = new HttpClient { BaseAddress = new Uri(server.Url + "/api/mobile/v1/") };
        var login = await other.PostAsJsonAsync("Account/Account/LoginView/GetTokenRequest", new { userName = "operator2", password = "secret" });
        other.DefaultRequestHeaders.Authorization = new("Bearer", (await login.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("responseData").GetProperty("accessToken").GetString());
        (await other.PostAsJsonAsync("OperatorTask/OperatorTaskGroup/OperatorTaskGroupView/AssignTasksToUserRequest", new { taskIds = new[] { Id("410") } })).EnsureSuccessStatusCode();

        // The other operator's assignment must reach the open groups screen through the hub, which
        // the test waits for.
        await MobileCore.Until(() => Task.FromResult(group.OtherUserTaskPerformers?.Contains("operator2") == true));
    }

    /// <summary>
    /// Builds a fixture id from a hex suffix left-padded with zeros to 12 digits: "302" gives
    /// 10000000-0000-0000-0000-000000000302.
    /// </summary>
    private static Guid Id(string suffix) => Guid.Parse("10000000-0000-0000-0000-" + suffix.PadLeft(12, '0'));

    /// <summary>A task group opened from the operator tasks screen, with its tasks tab shown.</summary>
    private static async Task<OperatorTaskGroupTasksViewModel> OpenGroup(MobileCore core, Guid groupId)
    {
        // The group list is loaded before selecting, and the group id must match exactly one row.
        var groups = await core.Open<OperatorTasksGroupsViewModel>();
        await groups.GetOperatorTasksGroups(true);
        await ((IMvxAsyncCommand<OperatorTaskGroupListRowModel>)groups.OperatorTaskGroupSelected).ExecuteAsync(groups.OperatorTasksGroups.Single(g => g.Id == groupId));
        var tasks = core.Resolve<OperatorTaskGroupTasksViewModel>();
        // Selecting a group opens its main screen, which becomes the parent of the tasks tab; the
        // tasks are then loaded through that parent.
        tasks.ParentViewModel = await core.Shown<OperatorTaskGroupMainViewModel>();
        await core.Show(tasks);
        await tasks.ParentViewModel.GetOperatorTasks(true);
        return tasks;
    }

    /// <summary>A task chosen on its group's tasks tab, and the form it opens.</summary>
    private static async Task<T> OpenTask<T>(MobileCore core, Guid groupId, Guid taskId) where T : BaseViewModel
    {
        var tasks = await OpenGroup(core, groupId);
        // The task id must match exactly one loaded task; the form type T that the selection opens
        // is fetched through Shown.
        await ((IMvxAsyncCommand<OperatorTaskListRowModel>)tasks.OperatorTaskSelected).ExecuteAsync(tasks.ParentViewModel.OperatorTasks.Single(t => t.Id == taskId));
        return await core.Shown<T>();
    }

    /// <summary>A pick task's form with its source and pick container scanned and one piece of its product picked.</summary>
    private static async Task<OperatorTaskPickViewModel> PickForm(MobileCore core, Guid groupId, Guid taskId, string source, string container, string productName)
    {
        var pick = await OpenTask<OperatorTaskPickViewModel>(core, groupId, taskId);
        // InitModel runs before the source, container and product are set.
        pick.InitModel();
        pick.SourceStorage = await core.ScanStorage(source);
        // The pick container goes through the form's own storage lookup instead of ScanStorage,
        // with a null second argument.
        pick.Container = await pick.CustomStorageGet(container, null!);
        // The selected product takes its id from the task row, with the given name and a quantity
        // of 1.
        pick.ProductsSelected = [new ProductsAutocompleteViewModel.ProductSelectedExternalModel(pick.OperatorTaskRowModel.ProductId!.Value, productName, 1)];
        return pick;
    }

    /// <summary>The open tasks of a group, as the server answers them.</summary>
    private static async Task<List<GetAllTasksFromGroupOperatorTaskModel>> Tasks(MobileCore core, Guid groupId) =>
        (await core.Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetTasksByGroupRequest { Filter = new() { TaskGroupId = groupId, Take = 50 } })).ResponseData.Tasks;

    /// <summary>The stocktake form opened for the scanned storage, with its product tab shown.</summary>
    private static async Task<StocktakeProductAddViewModel> StocktakeAdd(MobileCore core)
    {
        // StocktakeAdd relies on ProcessStocktake having opened the stocktake process screen.
        var add = core.Resolve<StocktakeProductAddViewModel>();
        add.ParentViewModel = await core.Shown<StocktakeProcessViewModel>();
        return await core.Show(add);
    }

    /// <summary>A delivery opened from the deliveries screen, and one of its containers chosen on its containers tab.</summary>
    private static async Task<(DeliveryProcessViewModel, DeliveryProcessContainerViewModel, DeliveryProcessStorageProductsViewModel)> OpenDeliveryContainer(MobileCore core, string deliveryNumber, string container)
    {
        var deliveries = await core.Open<DeliveryViewModel>();
        deliveries.Filter = deliveryNumber;
        await deliveries.GetDeliveries(true);
        // The delivery number must match a single delivery, which opens its process screen.
        await ((IMvxAsyncCommand<DeliveryListRowModel>)deliveries.DeliverySelected).ExecuteAsync(Assert.Single(deliveries.Deliveries));
        var delivery = await core.Shown<DeliveryProcessViewModel>();
        var containers = core.Resolve<DeliveryProcessContainerViewModel>();
        containers.ParentViewModel = delivery;
        await core.Show(containers);
        // The containers are loaded by the delivery's id, and the one named by the container
        // barcode is selected, which opens its products screen.
        await delivery.GetDeliveryContainers(delivery.DeliveryProcessModel.Delivery.Id);
        await ((IMvxAsyncCommand<DeliveryStorageListRowModel>)containers.DeliveryContainerSelected).ExecuteAsync(containers.DeliveryContainers.Single(c => c.Name == container));
        return (delivery, containers, await core.Shown<DeliveryProcessStorageProductsViewModel>());
    }

    /// <summary>The control of the sale whose container is scanned on the sale control list.</summary>
    private static async Task<T> OpenControl<T>(MobileCore core, string container) where T : BaseViewModel
    {
        // Filtering the list by a container barcode and loading it is enough to open a control; no
        // row is selected, and T must be the screen the sale opens.
        var list = await core.Open<ControlSalesListViewModel>();
        list.Filter = container;
        await list.GetSales(true);
        return await core.Shown<T>();
    }

    /// <summary>
    /// A product scanned with an amount into the product tab of a single sale's control, whose question about
    /// an amount other than the picked one is answered yes.
    /// </summary>
    private static async Task<(ControlSingleSaleMainViewModel, ControlSingleSaleProductFormViewModel)> ScanIntoControl(MobileCore core, string container, string product, int amount)
    {
        // The control is opened first, then the product tab with it as parent before it is shown.
        var control = await OpenControl<ControlSingleSaleMainViewModel>(core, container);
        var form = core.Resolve<ControlSingleSaleProductFormViewModel>();
        form.ParentViewModel = control;
        await core.Show(form);
        control.DataModel.ProductToConfirm = await core.ScanProduct(product);
        form.Amount = amount;
        // The queued answer is the yes for the question about an amount other than the picked one.
        core.Typed.Enqueue("2");
        return (control, form);
    }

    /// <summary>
    /// Reads the sale back from the server by number; the number must match exactly one of the
    /// first 10 results.
    /// </summary>
    private static async Task<GetSalesWithDispatchContainersResponse.SaleModel> Sale(MobileCore core, string saleNumber) =>
        (await core.Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetSalesWithDispatchContainersRequest(0, 10, saleNumber))).ResponseData.Sales.Single();

    /// <summary>
    /// Reads the product stats of a sale from the server; the multiPick flag asks for the multi
    /// pick view of those stats.
    /// </summary>
    private static async Task<List<SaleProductStatsModel>> Stats(MobileCore core, Guid saleId, bool multiPick = false) =>
        (await core.Resolve<HttpApiClientFactory>().GetMobileApiAuthorizedClient().Execute(new GetSaleProductStatsRequest(saleId, multiPick))).ResponseData.SaleProductStats;
}
