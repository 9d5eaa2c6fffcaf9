using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offers the built PcMarket worker; the driver installs it and starts it for each command.
/// </summary>
public class PcMarketWorkerTests
{
    private static DriverProcesses StartWithPcMarketWorker() => new(Guid.NewGuid(), "pcmarket",
    [
        new
        {
            ApplicationType = (int)ApplicationType.IntegrationDesktopWorkerPcMarket,
            AppVersion = new { Major = 1, Minor = 0, Build = 0, InformationalVersion = "1.0.0", ShortVersion = "1.0.0" },
            Folder = DriverProcesses.BuildOutput("013_EasyStorageIntegrationDesktopWor")
        }
    ]);

    private static Task<JObject> Send(DriverProcesses processes, string command, object settings) =>
        processes.CallDriver("ProcessMessage", new { MessageCommand = command, MessageCommandArgumentSettingsJson = JsonConvert.SerializeObject(settings) });

    [Fact]
    public async Task CheckConnection_reaches_the_worker_and_reports_the_unreachable_database()
    {
        using var processes = StartWithPcMarketWorker();

        var answer = await Send(processes, "CheckConnection",
            new { ConnectionString = $"Server=127.0.0.1,{DriverProcesses.FreePort()};Database=pcmarket;User Id=sa;Password=none;Connect Timeout=5" });

        Assert.True(answer["Success"]!.Value<bool>(), answer.ToString());
        var check = JObject.Parse(answer["Data"]!.ToString());
        Assert.True(check["IsAlive"]!.Value<bool>());
        Assert.False(check["DbConnectionSuccess"]!.Value<bool>());
        Assert.StartsWith("Microsoft.Data.SqlClient.SqlException - ", check["DbConnectionExceptionMessage"]!.ToString());
    }

    [Fact]
    public async Task An_unknown_command_comes_back_as_the_drivers_error_answer()
    {
        using var processes = StartWithPcMarketWorker();

        var answer = await Send(processes, "NoSuchCommand", new { });

        Assert.False(answer["Success"]!.Value<bool>());
        Assert.Equal("Worker exit code: 1", answer["Message"]!.ToString());
    }
}
