using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Tests.Driver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The stand-in server offering a worker's build output, and the driver that installs the worker and starts it
/// for each command.
/// </summary>
public static class WorkerDriver
{
    public static DriverProcesses Start(string integrationType, ApplicationType worker, string projectFolder) => new(Guid.NewGuid(), integrationType,
    [
        new
        {
            ApplicationType = (int)worker,
            AppVersion = new { Major = 1, Minor = 0, Build = 0, InformationalVersion = "1.0.0", ShortVersion = "1.0.0" },
            Folder = DriverProcesses.BuildOutput(projectFolder)
        }
    ]);

    public static Task<JObject> ProcessMessage(this DriverProcesses processes, string command, object settings) =>
        processes.CallDriver("ProcessMessage", new { MessageCommand = command, MessageCommandArgumentSettingsJson = JsonConvert.SerializeObject(settings) });

    /// <summary>
    /// The data of the driver's answer to a command that succeeded.
    /// </summary>
    public static async Task<JToken> Data(this DriverProcesses processes, string command, object settings)
    {
        var answer = await processes.ProcessMessage(command, settings);
        Assert.True(answer["Success"]!.Value<bool>(), answer.ToString());
        return JToken.Parse(answer["Data"]!.ToString());
    }

    /// <summary>
    /// The data of a CheckConnection answer from a live worker whose database check failed on SQL Server.
    /// </summary>
    public static JObject AssertDatabaseUnreachable(JObject answer)
    {
        Assert.True(answer["Success"]!.Value<bool>(), answer.ToString());
        var check = JObject.Parse(answer["Data"]!.ToString());
        Assert.True(check["IsAlive"]!.Value<bool>());
        Assert.False(check["DbConnectionSuccess"]!.Value<bool>());
        Assert.StartsWith("Microsoft.Data.SqlClient.SqlException - ", check["DbConnectionExceptionMessage"]!.ToString());
        return check;
    }
}
