using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offers the built Subiekt worker; the driver, started once for these tests, installs it
/// and starts it for each command. No SQL Server answers here, and Sfera is the stand-in in stubs/InsERT.Subiekt.
/// </summary>
public class SubiektWorkerTests(SubiektWorkerTests.SubiektDriver driver) : IClassFixture<SubiektWorkerTests.SubiektDriver>
{
    private static readonly string UnreachableDatabase =
        $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=subiekt;User Id=sa;Password=none;Connect Timeout=3";

    public sealed class SubiektDriver : IDisposable
    {
        public DriverProcesses Processes { get; } =
            WorkerDriver.Start("subiekt", ApplicationType.IntegrationDesktopWorkerSubiekt, "006_EasyStorageIntegrationDesktopWor");

        public void Dispose() => Processes.Dispose();
    }

    private Task<JObject> Send(string command, object settings) =>
        driver.Processes.ProcessMessage(command, settings);

    [Fact]
    public async Task CheckConnection_reports_the_unreachable_database_and_the_Sfera_session()
    {
        var answer = await Send("CheckConnection",
            new { ConnectionString = UnreachableDatabase, ApplicationUserLogin = "Szef", ApplicationUserPassword = "" });

        var check = WorkerDriver.AssertDatabaseUnreachable(answer);
        Assert.True(check["ApiConnectionSuccess"]!.Value<bool>(), check.ToString());

        var withoutOperator = JObject.Parse((await Send("CheckConnection",
            new { ConnectionString = UnreachableDatabase, ApplicationUserLogin = "", ApplicationUserPassword = "" }))["Data"]!.ToString());
        Assert.False(withoutOperator["ApiConnectionSuccess"]!.Value<bool>());
        Assert.False(string.IsNullOrEmpty(withoutOperator["ApiConnectionExceptionMessage"]!.ToString()));
    }

    [Fact]
    public async Task Nothing_to_export_or_realize_is_answered_without_the_database()
    {
        foreach (var command in new[] { "GetSalesForExport", "GetPurchasesForExport", "GetStockItemsForExport" })
        {
            var export = await Send(command, new { ConnectionString = UnreachableDatabase });
            Assert.True(export["Success"]!.Value<bool>(), $"{command}: {export}");
            Assert.Equal("[]", export["Data"]!.ToString());
        }

        var wz = await Send("ProcessVerifiedSale", new { ConnectionString = UnreachableDatabase, DocumentId = 7, DocumentReferenceType = "wz" });
        Assert.True(wz["Success"]!.Value<bool>(), wz.ToString());
        Assert.True(JObject.Parse(wz["Data"]!.ToString())["Success"]!.Value<bool>());
    }

    [Fact]
    public async Task Jobs_that_read_the_database_first_answer_the_drivers_error_when_it_cannot_be_reached()
    {
        var operatorSettings = new { ConnectionString = UnreachableDatabase, OperatorLogin = "Szef", OperatorPassword = "" };

        var commands = new (string Command, object Settings)[]
        {
            ("GetSalesForExport", new { ConnectionString = UnreachableDatabase, ExportZk = true, WmsActionText = "WMS", SendToWmsText = "send", MaxResults = 10 }),
            ("UpdateSaleState", operatorSettings),
            ("UpdateSale", new Dictionary<string, object>
            {
                ["$type"] = "EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt.UpdateSaleSettings.SubiektUpdateSaleControlCommentSettings, EasyStorage.Integration.Desktop.Worker.Common",
                ["connectionString"] = UnreachableDatabase, ["saleDocumentId"] = 7, ["saleReferenceType"] = "zk", ["controlComment"] = "checked", ["rewriteCommentFromZkToTargetDocument"] = true
            }),
            ("ProcessVerifiedSale", new { ConnectionString = UnreachableDatabase, DocumentId = 7, DocumentReferenceType = "zk" }),
            ("GetPurchasesForExport", new { ConnectionString = UnreachableDatabase, ExportPz = true, WmsActionText = "WMS", SendToWmsText = "send", MaxResults = 10 }),
            ("UpdatePurchaseState", operatorSettings),
            ("GetStockItemsForExport", new { ConnectionString = UnreachableDatabase, ExportProducts = true, PageSize = 10 }),
            ("CreateMMDocument", new { ConnectionString = UnreachableDatabase, SourceWarehouseSymbol = "MAG", DestinationWarehouseSymbol = "MAG2", Positions = new[] { new { ProductId = 1, Quantity = 2 } } })
        };

        foreach (var (command, settings) in commands)
        {
            var answer = await Send(command, settings);
            Assert.False(answer["Success"]!.Value<bool>(), $"{command}: {answer}");
            Assert.Equal("Worker exit code: 1", answer["Message"]!.ToString());
        }
    }
}
