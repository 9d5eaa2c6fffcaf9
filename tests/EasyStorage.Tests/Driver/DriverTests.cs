using EasyStorage.Common.Infrastructure.Application;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Driver;

public class DriverTests
{
    [Fact]
    public async Task Driver_connects_installs_the_offered_worker_and_reports_its_details()
    {
        // The offered worker is a single fake executable whose text is "worker", so its installed
        // copy can be recognized by its contents.
        var workerFolder = Directory.CreateTempSubdirectory("easystorage-worker-").FullName;
        File.WriteAllText(Path.Combine(workerFolder, "easystorage.integration.desktop.worker.pcmarket.exe"), "worker");
        // This version goes into the server settings together with the worker type and folder, and
        // the driver is expected to report it as WorkerVersion.
        var offeredVersion = new { Major = 2, Minor = 1, Build = 3, InformationalVersion = "2.1.3", ShortVersion = "2.1.3" };
        using var processes = new DriverProcesses(Guid.NewGuid(), "pcmarket",
            [new { ApplicationType = (int)ApplicationType.IntegrationDesktopWorkerPcMarket, AppVersion = offeredVersion, Folder = workerFolder }]);

        // CallDriver keeps retrying for up to sixty seconds until the driver has connected and the
        // server answers OK.
        var details = await processes.CallDriver("GetClientDetails");

        Assert.Equal(DriverProcesses.TenantId, details["Tenant"]!["Id"]!.ToObject<Guid>());
        var integration = Assert.Single(details["Integrations"]!);
        Assert.Equal(processes.IntegrationId, integration["Id"]!.ToObject<Guid>());
        Assert.Equal("pcmarket", integration["Type"]!.ToString());
        Assert.Equal("2.1.3", integration["WorkerVersion"]!["InformationalVersion"]!.ToString());
        // The driver's own version depends on the build, so the test only checks that it is not
        // empty.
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
        // No versions are passed, so the server offers no worker for the "unknown-erp" type.
        using var processes = new DriverProcesses(Guid.NewGuid(), "unknown-erp");

        var answer = await processes.CallDriver("ProcessMessage",
            new { MessageCommand = "CheckConnection", MessageCommandArgumentSettingsJson = "{}" });

        // Property names are looked up ignoring case, so the answer passes in either casing.
        Assert.False(answer.GetValue("Success", StringComparison.OrdinalIgnoreCase)!.Value<bool>());
        Assert.False(string.IsNullOrEmpty(answer.GetValue("Message", StringComparison.OrdinalIgnoreCase)!.ToString()));
    }

    [Fact]
    public async Task DisableIntegration_marks_it_disabled_in_the_instance_settings_and_ends_the_driver()
    {
        using var processes = new DriverProcesses(Guid.NewGuid(), "pcmarket");

        await processes.CallDriver("DisableIntegration");

        // The driver must exit by itself within 30 seconds after DisableIntegration, and only then
        // is the instance settings file read.
        Assert.True(processes.Driver.WaitForExit(TimeSpan.FromSeconds(30)));
        var instance = JObject.Parse(File.ReadAllText(processes.InstanceSettingsPath));
        var integration = Assert.Single(instance["Instance"]!["Integrations"]!);
        Assert.True(integration["Disabled"]!.Value<bool>());
    }

    [Fact]
    public void FinishUpdate_swaps_the_downloaded_driver_in_and_keeps_the_installed_one_as_backup()
    {
        // The temporary root holds two full copies of the driver build, "Driver" as the installed
        // one and "Download" as the downloaded one, each told apart by its marker file.
        var root = Directory.CreateTempSubdirectory("easystorage-update-").FullName;
        var installed = Path.Combine(root, "Driver");
        var downloaded = Path.Combine(root, "Download");
        foreach (var (directory, marker) in new[] { (installed, "installed"), (downloaded, "downloaded") })
        {
            DriverProcesses.CopyDirectory(DriverProcesses.BuildOutput("EasyStorage.Integration.Desktop.Driver"), directory);
            File.WriteAllText(Path.Combine(directory, "marker.txt"), marker);
            // The restarted driver finds no server here, so it ends by itself.
            File.WriteAllText(Path.Combine(directory, "instance.settings.integration.desktop.driver.json"), Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                Instance = new { WebClientUrl = $"http://127.0.0.1:{DriverProcesses.FreePort()}", InstanceName = "tests-update", Integrations = new[] { new { Id = Guid.NewGuid() } } }
            }));
        }
        // The executable gets ".exe" only on Windows, the same rule DriverProcesses.Start follows.
        var program = "easystorage.integration.desktop.driver" + (OperatingSystem.IsWindows() ? ".exe" : "");
        var startInfo = new System.Diagnostics.ProcessStartInfo(Path.Combine(downloaded, program)) { WorkingDirectory = downloaded };
        // finish-update runs from the downloaded copy and receives the installed executable path
        // first, then the downloaded one.
        foreach (var argument in new[] { "finish-update", Path.Combine(installed, program), Path.Combine(downloaded, program) }) startInfo.ArgumentList.Add(argument);

        using var finishUpdate = System.Diagnostics.Process.Start(startInfo)!;

        Assert.True(finishUpdate.WaitForExit(TimeSpan.FromSeconds(60)));
        Assert.Equal(0, finishUpdate.ExitCode);
        Assert.Equal("downloaded", File.ReadAllText(Path.Combine(installed, "marker.txt")));
        // After the swap, the installed folder holds the downloaded contents, and the old contents
        // sit in a sibling folder whose name ends in "UpdateBackup".
        Assert.Equal("installed", File.ReadAllText(Path.Combine(installed + "UpdateBackup", "marker.txt")));
        // An IOException during cleanup is ignored, so a folder that is still in use cannot fail a
        // test whose checks have already passed.
        try { Directory.Delete(root, recursive: true); } catch (IOException) { }
    }
}
