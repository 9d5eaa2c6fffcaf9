/*
 * WorkerProcess.Run receives the arguments and a callback that builds a container, resolves
 * WorkerCommandService and runs the command with its settings JSON. The Task<int> that Main
 * returns becomes the process exit code.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Commands;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.DependencyInjection;

namespace EasyStorage.Integration.Desktop.Worker.Navireo;

public static class Program
{
    public static Task<int> Main(string[] args) => WorkerProcess.Run(args, (command, settingsJson) =>
        new EasyStorageContainerConfiguration().CreateContainer().Get<WorkerCommandService>().Run(command, settingsJson));
}
