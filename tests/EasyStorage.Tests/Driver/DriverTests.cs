using EasyStorage.Common.Infrastructure.Application;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Driver;

public class DriverTests
{
    [Fact]
    public async Task Driver_connects_installs_the_offered_worker_and_reports_its_details()
    {
        var workerFolder = Directory.CreateTempSubdirectory("easystorage-worker-").FullName;
        File.WriteAllText(Path.Combine(workerFolder, "easystorage.integration.desktop.worker.pcmarket.exe"), "worker");
        var offeredVersion = new { Major = 2, Minor = 1, Build = 3, InformationalVersion = "2.1.3", ShortVersion = "2.1.3" };
        using var processes = new DriverProcesses(Guid.NewGuid(), "pcmarket",
            [new { ApplicationType = (int)ApplicationType.IntegrationDesktopWorkerPcMarket, AppVersion = offeredVersion, Folder = workerFolder }]);

        var details = await processes.CallDriver("GetClientDetails");

        Assert.Equal(DriverProcesses.TenantId, details["Tenant"]!["Id"]!.ToObject<Guid>());
        var integration = Assert.Single(details["Integrations"]!);
        Assert.Equal(processes.IntegrationId, integration["Id"]!.ToObject<Guid>());
        Assert.Equal("pcmarket", integration["Type"]!.ToString());
        Assert.Equal("2.1.3", integration["WorkerVersion"]!["InformationalVersion"]!.ToString());
        Assert.False(string.IsNullOrEmpty(integration["DriverVersion"]!["ShortVersion"]!.ToString()));

        // The worker is unpacked beside the driver's folder, in the first numbered folder of its type.
        var installedWorker = Path.Combine(processes.Root, "DriverWorkers", "pcmarket", "1");
        Assert.Equal("worker", File.ReadAllText(Path.Combine(installedWorker, "easystorage.integration.desktop.worker.pcmarket.exe")));
        Assert.True(File.Exists(Path.Combine(installedWorker, "version.json")));
        Directory.Delete(workerFolder, recursive: true);
    }

    [Fact]
    public async Task ProcessMessage_for_an_integration_type_without_a_worker_answers_an_error()
    {
        using var processes = new DriverProcesses(Guid.NewGuid(), "unknown-erp");

        var answer = await processes.CallDriver("ProcessMessage",
            new { MessageCommand = "CheckConnection", MessageCommandArgumentSettingsJson = "{}" });

        Assert.False(answer.GetValue("Success", StringComparison.OrdinalIgnoreCase)!.Value<bool>());
        Assert.False(string.IsNullOrEmpty(answer.GetValue("Message", StringComparison.OrdinalIgnoreCase)!.ToString()));
    }

    [Fact]
    public async Task DisableIntegration_marks_it_disabled_in_the_instance_settings_and_ends_the_driver()
    {
        using var processes = new DriverProcesses(Guid.NewGuid(), "pcmarket");

        await processes.CallDriver("DisableIntegration");

        Assert.True(processes.Driver.WaitForExit(TimeSpan.FromSeconds(30)));
        var instance = JObject.Parse(File.ReadAllText(processes.InstanceSettingsPath));
        var integration = Assert.Single(instance["Instance"]!["Integrations"]!);
        Assert.True(integration["Disabled"]!.Value<bool>());
    }
}
