/*
 * Tests of the mobile core, started through MobileCore, covering navigation, commands, property
 * watchers, row models and the handling of API error answers. Most tests construct a MobileCore to
 * fill the static MvvmCross container and then resolve the types under test from it. The API error
 * test answers a single request from a local HttpListener and reads the message shown from the
 * console output that MobileCore keeps.
 */
using System.Net;
using System.Text;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Mobile.Core.Infrastructure.ApiError;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Http;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryListView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView;

namespace EasyStorage.Tests.Mobile;

// The MvvmCross container is one static provider, so these tests run one after another.
[Collection(nameof(MobileCore))]
public class MobileCoreTests
{
    [Fact]
    public async Task Navigation_opens_the_view_model_with_the_parameter()
    {
        var core = new MobileCore();
        var stocktake = new StocktakeProcessModel { StocktakeId = Guid.NewGuid() };

        // The model given to Navigate reaches the view model as that same instance, so the test
        // checks identity rather than equality.
        await core.Resolve<INavigationService>().Navigate<StocktakeProcessViewModel, StocktakeProcessModel>(stocktake);

        var opened = Assert.IsType<StocktakeProcessViewModel>(core.MvxNavigation.ShownViewModels.Last());
        Assert.Same(stocktake, opened.StocktakeProcessModel);
    }

    [Fact]
    public async Task A_non_parallel_command_refuses_a_second_run_while_the_first_runs()
    {
        // Constructing the core also makes the app's main thread the synchronization context for
        // the awaits below.
        _ = new MobileCore();
        var release = new TaskCompletionSource();
        var runs = 0;
        var command = new NonParallelCommandAsync(async () =>
        {
            runs++;
            await release.Task;
        });

        // The first run is not awaited and stays blocked on release, so the command is still
        // running.
        var first = command.ExecuteAsync();
        Assert.False(command.CanExecute(null));
        // While the first run is still running, the second call returns at once without running
        // the body, so runs stays at 1.
        await command.ExecuteAsync();
        release.SetResult();
        await first;

        Assert.Equal(1, runs);
        // Once the first run has finished, the command accepts runs again.
        Assert.True(command.CanExecute(null));
    }

    [Fact]
    public void The_multi_pick_control_form_takes_only_a_product_to_confirm_scanned_after_it_opened()
    {
        var core = new MobileCore();
        var control = core.Resolve<ControlMultiPickMainViewModel>();
        // This product is set before the form starts watching, so it doesn't count and the form
        // stays invalid.
        control.DataModel.ProductToConfirm = new ProductAutocompleteItemModel { Id = Guid.NewGuid(), Quantity = 3 };
        var form = core.Resolve<ControlMultiPickProductFormViewModel>();
        form.ParentViewModel = control;

        // The watchers are set up after the parent is assigned. From then on, a new
        // ProductToConfirm fills the form, so a quantity of 2 becomes an Amount of 2.
        form.SetupPropertyWatchers();
        Assert.False(form.IsFormValid);

        control.DataModel.ProductToConfirm = new ProductAutocompleteItemModel { Id = Guid.NewGuid(), Quantity = 2 };
        Assert.True(form.IsFormValid);
        Assert.Equal(2, form.Amount);
    }

    [Fact]
    public void A_watched_collection_property_runs_each_action_once_for_a_change_of_the_collection_that_it_holds_now()
    {
        var core = new MobileCore();
        var data = core.Resolve<ControlMultiPickDataModel>();
        // Containers starts as null, so the watchers begin with no collection to follow.
        data.Containers = null!;
        int runs = 0, asyncRuns = 0;
        // With firstInvoke false, the action isn't run when it is registered.
        data.WatchProperty(nameof(data.Containers), () => runs++, firstInvoke: false);
        data.WatchProperty(nameof(data.Containers), () => { asyncRuns++; return Task.CompletedTask; }, firstInvoke: false);
        data.Containers = [];
        data.Containers = [];
        data.Containers = [];
        (runs, asyncRuns) = (0, 0);

        // Adding to the collection held now runs each action once, not once for every collection
        // that was assigned before it.
        data.Containers.Add(null);

        Assert.Equal((1, 1), (runs, asyncRuns));
    }

    [Fact]
    public void A_delivery_row_cuts_only_a_supplier_name_longer_than_sixty_characters()
    {
        var row = new DeliveryListRowModel(new GetDeliveriesResponse.DeliveryModel
        {
            DeliveryNumber = "DEL-1",
            DeliveryPurchases = [new() { PurchaseNumber = "PZ 1", SupplierName = "Hurtownia" }, new() { PurchaseNumber = "PZ 2", SupplierName = new string('x', 70) }]
        });

        // The description lists each purchase number followed by its supplier name, one per line.
        // The 9-character "Hurtownia" stays whole, while 70 x's become the first 60 plus "...".
        Assert.Equal(["PZ 1", "Hurtownia", "PZ 2", new string('x', 60) + "..."], row.Description.Split(Environment.NewLine));
    }

    [Fact]
    public async Task An_error_answer_of_the_api_becomes_the_message_shown()
    {
        using var listener = new HttpListener();
        var url = $"http://127.0.0.1:{FreePort()}/";
        listener.Prefixes.Add(url);
        listener.Start();
        // Serves exactly one request and returns the path it was sent to.
        var answer = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            // The body reports failure and gives the business error code as a number.
            var body = Encoding.UTF8.GetBytes($"{{\"success\":false,\"errorCode\":{(int)BusinessLogicErrorCode.DeliveryCouldntFindDelivery}}}");
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
            return context.Request.Url!.AbsolutePath;
        });
        // The API address is given without its trailing slash.
        var core = new MobileCore(url.TrimEnd('/'));

        var result = await core.Resolve<HttpApiClientFactory>().GetMobileApiNotAuthorizedClient().Execute(new GetDeliveriesRequest(0, 10, ""));
        core.Resolve<IApiErrorProcessingService>().ProcessErrorResponse(result.ErrorCode);

        // The route is /api/mobile/v1 followed by the request's namespace after Api.Mobile.Modules
        // and then its class name.
        Assert.Equal("/api/mobile/v1/Purchase/Delivery/DeliveryListView/GetDeliveriesRequest", await answer);
        Assert.False(result.Success);
        // The message shown for the error code reaches the console after "! ".
        Assert.Contains("! delivery_process_delivery_doesnt_exist", core.Printed);
    }

    /// <summary>
    /// Uses the same probe as the HTTP client tests: port 0 gets a free port, which is released
    /// again for the listener.
    /// </summary>
    private static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
