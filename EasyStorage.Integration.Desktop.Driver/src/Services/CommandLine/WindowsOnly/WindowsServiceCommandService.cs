/*
 * Manages the Windows service for one configured instance through console commands. The
 * constructor builds the full service name from the instance name in the options and binds one
 * manager to it, so every command acts on the same service. Install and UnInstall stop an
 * installed service before removing it. Install and Info print the text the manager returns.
 */
using System.Diagnostics;
using System.Runtime.Versioning;
using EasyStorage.Common.Infrastructure.WindowsService;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Configuration;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.WindowsService;
using Microsoft.Extensions.Options;

namespace EasyStorage.Integration.Desktop.Driver.Services.CommandLine.WindowsOnly;

/// <summary>
/// Platform analyzers flag calls to this class that lack a Windows check.
/// </summary>
[SupportedOSPlatform("windows")]
public class WindowsServiceCommandService
{
    private readonly InstanceNameService _instanceNameService;
    private readonly WindowsServiceManagerService _windowsServiceManagerService;

    public WindowsServiceCommandService(IOptions<InstanceOptions> instanceOptions)
    {
        _instanceNameService = new InstanceNameService(instanceOptions.Value.InstanceName);
        // Install passes this same name again, so the service it registers matches the one the
        // manager controls.
        _windowsServiceManagerService = new WindowsServiceManagerService(_instanceNameService.GetFullWindowsServiceName());
    }

    public void Stop()
    {
        _windowsServiceManagerService.Stop();
    }

    /// <summary>
    /// Reinstall: an existing service with the same name is stopped and removed first so its
    /// registration is replaced.
    /// </summary>
    public async Task Install()
    {
        if (_windowsServiceManagerService.IsInstalled())
        {
            _windowsServiceManagerService.Stop();
            // Awaited so removal finishes before a service with the same name is registered again.
            await _windowsServiceManagerService.Uninstall();
        }

        try
        {
            // The registered command line re-runs this executable with the start command and the
            // windows-service flag.
            Console.Write(await _windowsServiceManagerService.Install(_instanceNameService.GetFullWindowsServiceName(), "EasyStorage.Integration.Desktop.Driver Instance",
                "\"" + Process.GetCurrentProcess().MainModule?.FileName + "\" start --running-as-windows-service"));
        }
        catch (WindowsServiceManagerService.EasyStorageRunAsAdminException)
        {
            // Only the missing-administrator-rights case is caught here; any other failure from
            // Install reaches the caller.
            Console.WriteLine("Run install process as administrator");
        }
    }

    public async Task UnInstall()
    {
        if (_windowsServiceManagerService.IsInstalled())
        {
            _windowsServiceManagerService.Stop();
        }

        // Uninstall is attempted even when the service is not installed.
        await _windowsServiceManagerService.Uninstall();
    }

    public async Task Info()
    {
        Console.Write(await _windowsServiceManagerService.GetInfo());
    }

    public void Start()
    {
        _windowsServiceManagerService.Start();
    }
}
