using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offers the built PcMarket worker; the driver installs it and starts it for each command.
/// </summary>
public class PcMarketWorkerTests
{
    private static DriverProcesses StartWithPcMarketWorker() =>
        WorkerDriver.Start("pcmarket", ApplicationType.IntegrationDesktopWorkerPcMarket, "013_EasyStorageIntegrationDesktopWor");

    [Fact]
    public async Task CheckConnection_reaches_the_worker_and_reports_the_unreachable_database()
    {
        using var processes = StartWithPcMarketWorker();

        var answer = await processes.ProcessMessage("CheckConnection",
            new { ConnectionString = $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=pcmarket;User Id=sa;Password=none;Connect Timeout=5" });

        WorkerDriver.AssertDatabaseUnreachable(answer);
    }

    [Fact]
    public async Task An_unknown_command_comes_back_as_the_drivers_error_answer()
    {
        using var processes = StartWithPcMarketWorker();

        var answer = await processes.ProcessMessage("NoSuchCommand", new { });

        Assert.False(answer["Success"]!.Value<bool>());
        Assert.Equal("Worker exit code: 1", answer["Message"]!.ToString());
    }
}
