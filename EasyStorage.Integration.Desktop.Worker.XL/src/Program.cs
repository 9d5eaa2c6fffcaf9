/*
 * Entry point: passes the arguments to WorkerProcess.Run with a callback that builds a new
 * dependency container and runs WorkerCommandService on the command and its settings JSON.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Commands;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.DependencyInjection;

namespace EasyStorage.Integration.Desktop.Worker.XL;

public static class Program
{
    public static Task<int> Main(string[] args) => WorkerProcess.Run(args, (command, settingsJson) =>
        new EasyStorageContainerConfiguration().CreateContainer().Get<WorkerCommandService>().Run(command, settingsJson));
}
