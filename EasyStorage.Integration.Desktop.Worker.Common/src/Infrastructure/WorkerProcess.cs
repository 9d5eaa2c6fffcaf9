using System.IO.Pipes;
using EasyStorage.Integration.Common.Infrastructure;

namespace EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

/// <summary>
/// A worker's run as the driver starts it, with the arguments: correlation id, instance name, tenant name,
/// command, "pipe", the handle to write the answer to, the handle to read the command's settings from.
/// One line of settings comes in, one line of answer goes out; the exit code is 0 only when the command ran.
/// </summary>
public static class WorkerProcess
{
    public static async Task<int> Run(string[] args, Func<string, string, Task<object>> runCommand)
    {
        try
        {
            await using var output = new AnonymousPipeClientStream(PipeDirection.Out, args[5]);
            await using var input = new AnonymousPipeClientStream(PipeDirection.In, args[6]);
            using var reader = new StreamReader(input);
            var settingsJson = await reader.ReadLineAsync();

            var result = await runCommand(args[3], settingsJson!);

            await using var writer = new StreamWriter(output) { AutoFlush = true };
            await writer.WriteLineAsync(new WorkerInputOutputJsonService().Serialize(result));
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            return 1;
        }
    }
}
