using System.Diagnostics;
using System.IO.Pipes;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The Navireo worker's jobs, through the driver as the stand-in server sends them, or run directly as the
/// driver runs the worker. No SQL Server answers here, and every Navireo job but an export of no document
/// kinds reads it first.
/// </summary>
public class NavireoWorkerTests
{
    private static string UnreachableDatabase() =>
        $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=navireo;User Id=sa;Password=none;Connect Timeout=1";

    [Fact]
    public async Task CheckConnection_reaches_the_worker_through_the_driver_and_reports_the_database_and_Sfera_apart()
    {
        using var processes = WorkerDriver.Start("navireo", ApplicationType.IntegrationDesktopWorkerNavireo, "009_EasyStorageIntegrationDesktopWor");

        var answer = await processes.ProcessMessage("CheckConnection",
            new { ConnectionString = UnreachableDatabase(), ApplicationUserLogin = "Operator", ApplicationUserPassword = "secret" });

        var check = WorkerDriver.AssertDatabaseUnreachable(answer);
        // The Sfera session looks the operator up in the database before it logs in.
        Assert.False(check["ApiConnectionSuccess"]!.Value<bool>());
        Assert.StartsWith("Microsoft.Data.SqlClient.SqlException - ", check["ApiConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task An_export_of_no_document_kinds_answers_an_empty_list_without_the_database()
    {
        var sales = await RunWorker("GetSalesForExport", new { ConnectionString = UnreachableDatabase(), MaxResults = 10 });
        var purchases = await RunWorker("GetPurchasesForExport", new { ConnectionString = UnreachableDatabase(), MaxResults = 10 });

        Assert.Equal((0, "[]"), (sales.ExitCode, sales.Answer));
        Assert.Equal((0, "[]"), (purchases.ExitCode, purchases.Answer));
    }

    [Fact]
    public async Task The_jobs_that_read_the_database_first_fail_on_it_before_any_Sfera_session()
    {
        var database = UnreachableDatabase();
        var commands = new (string Command, object Settings)[]
        {
            ("GetSalesForExport", new { ConnectionString = database, ExportWz = true, WmsActionText = "Akcja WMS", SendToWmsText = "Wyślij", MaxResults = 10 }),
            ("UpdateSaleState", new { ConnectionString = database, SaleDocumentId = 7, OperatorLogin = "Operator", WmsActionText = "Akcja WMS" }),
            ("GetPurchasesForExport", new { ConnectionString = database, ExportPzDocuments = true, WmsActionText = "Akcja WMS", MaxResults = 10 }),
            ("UpdatePurchaseState", new { ConnectionString = database, DocumentId = 7, DocumentReferenceType = "pz", OperatorLogin = "Operator", WmsActionText = "Akcja WMS" }),
            ("GetStockItemForExport", new { ConnectionString = database, ProductId = 7 }),
            ("GetStockItemsForExport", new { ConnectionString = database, PageNumber = 0, PageSize = 50, LastImportedProductId = 0 }),
            ("CreateMMDocument", new { ConnectionString = database, SourceWarehouseSymbol = "MAG", DestinationWarehouseSymbol = "WMS", OperatorLogin = "Operator",
                Positions = new[] { new { ProductId = 7, Quantity = 2 } } })
        };

        foreach (var (command, settings) in commands)
        {
            var run = await RunWorker(command, settings);

            Assert.True(run.ExitCode == 1, $"{command}: {run.ExitCode} {run.Error}");
            Assert.Null(run.Answer);
            Assert.StartsWith("Microsoft.Data.SqlClient.SqlException", run.Error);
        }
    }

    /// <summary>
    /// Runs the built worker as the driver does: the command in its arguments, the settings as one line on one
    /// pipe, the answer as one line on the other.
    /// </summary>
    private static async Task<(int ExitCode, string? Answer, string Error)> RunWorker(string command, object settings)
    {
        var program = Path.Combine(DriverProcesses.BuildOutput("009_EasyStorageIntegrationDesktopWor"), "easystorage.integration.desktop.worker.navireo");
        using var fromWorker = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);
        using var toWorker = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
        var startInfo = new ProcessStartInfo(OperatingSystem.IsWindows() ? program + ".exe" : program) { RedirectStandardError = true };
        foreach (var argument in new[] { Guid.NewGuid().ToString(), "tests", "Tenant of the tests", command, "pipe",
                     fromWorker.GetClientHandleAsString(), toWorker.GetClientHandleAsString() })
            startInfo.ArgumentList.Add(argument);

        using var process = Process.Start(startInfo)!;
        fromWorker.DisposeLocalCopyOfClientHandle();
        toWorker.DisposeLocalCopyOfClientHandle();
        var error = process.StandardError.ReadToEndAsync();

        await using (var writer = new StreamWriter(toWorker) { AutoFlush = true })
            await writer.WriteLineAsync(JsonConvert.SerializeObject(settings));
        var answer = await new StreamReader(fromWorker).ReadLineAsync();
        await process.WaitForExitAsync();

        return (process.ExitCode, answer, await error);
    }
}
