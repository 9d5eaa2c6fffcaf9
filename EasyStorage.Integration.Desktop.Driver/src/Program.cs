/*
 * Builds the host and records in GlobalState whether the driver runs as a Windows service. It then
 * dispatches on the first argument to one command service resolved from the container. The process
 * returns 0 after a command, and 1 after printing usage when the argument is missing or unknown.
 * The flag is stored before any command runs because later code, such as the driver update
 * restart, reads it from GlobalState.
 */
using EasyStorage.Integration.Desktop.Driver.Infrastructure.GlobalState;
using EasyStorage.Integration.Desktop.Driver.Infrastructure.Startup;
using EasyStorage.Integration.Desktop.Driver.Services.CommandLine;
using EasyStorage.Integration.Desktop.Driver.Services.CommandLine.WindowsOnly;
using EasyStorage.Integration.Desktop.Driver.Services.Update;
using Microsoft.Extensions.DependencyInjection;

namespace EasyStorage.Integration.Desktop.Driver;

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        var host = new HostBuilderService().GetApplication(args).Build();
        // The flag is found anywhere in args, not only after the start command.
        host.Services.GetRequiredService<GlobalState>().RunningAsWindowsService = args.Contains("--running-as-windows-service");

        switch (args.FirstOrDefault())
        {
            case "start":
                await host.Services.GetRequiredService<StartCommandService>().Run(host);
                return 0;
            // Finish-update needs the installed and downloaded driver paths as the next two
            // arguments; with fewer, the guard fails and control reaches the usage text.
            case UpdateToNewVersionService.FinishUpdateCommand when args.Length >= 3:
                await host.Services.GetRequiredService<FinishUpdateCommandService>().Run(args[1], args[2]);
                return 0;
            case "install":
                await host.Services.GetRequiredService<WindowsServiceCommandService>().Install();
                return 0;
            case "uninstall":
                await host.Services.GetRequiredService<WindowsServiceCommandService>().UnInstall();
                return 0;
            case "info":
                await host.Services.GetRequiredService<WindowsServiceCommandService>().Info();
                return 0;
            case "start-service":
                // Start and Stop are called synchronously, unlike the other service commands.
                host.Services.GetRequiredService<WindowsServiceCommandService>().Start();
                return 0;
            case "stop-service":
                host.Services.GetRequiredService<WindowsServiceCommandService>().Stop();
                return 0;
            default:
                Console.WriteLine("Commands: start [--running-as-windows-service], install, uninstall, info, start-service, stop-service, "
                                  + $"{UpdateToNewVersionService.FinishUpdateCommand} <installed driver path> <downloaded driver path>");
                return 1;
        }
    }
}
